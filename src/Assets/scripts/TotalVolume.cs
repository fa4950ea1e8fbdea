/*
 * Component holding one float, value, set in the inspector or by other code.
 */
using UnityEngine;

public class TotalVolume : MonoBehaviour {

	public float value;
	public void Start ()
	{
	}
}
