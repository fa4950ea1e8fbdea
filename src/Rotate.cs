using UnityEngine;

/// <summary>
/// Every 1/speed seconds, turns the Z angle back 30 degrees, cycling through twelve steps.
/// </summary>
public class Rotate : MonoBehaviour {
	public float speed = 1;
	int phase = 0;
	float _time = 0;

	void Update () {
		_time += Time.deltaTime * speed;
		
		if( _time >= 1 ){
			if( --phase < 0 ){
				phase += 12;
			}
			transform.eulerAngles = new Vector3( 0, 0, phase*30 );
			// Keeps the leftover time, so the steps stay evenly spaced.
			_time--;
		}
	}
}
