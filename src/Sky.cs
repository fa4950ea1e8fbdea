/*
 * Circles the object on a path of radius amplitude, one turn every 2*period seconds. The circle's
 * lowest point is the start position.
 */
using UnityEngine;

public class Sky : MonoBehaviour {
	public float amplitude = 0.01f;
	public float period = 0.1f;
	float _phase;
	Vector3 _startPosition;
	
	void Start(){
		_startPosition = transform.position;
		_phase = 2 * Mathf.PI * Random.value;
	}
	
	void Update () {
		float theta = Time.fixedTime * Mathf.PI / period + _phase;
		transform.position = _startPosition + amplitude * new Vector3( Mathf.Cos( theta ), Mathf.Sin( theta ) + 1, 0 );
	}
}
