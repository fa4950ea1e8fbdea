/*
 * Each frame, flattens the world position onto z = 0 and keeps x and y.
 */
using UnityEngine;

public class ZeroZed : MonoBehaviour {
	public void Update(){
		transform.position -= Vector3.forward*transform.position.z;
	}
}
