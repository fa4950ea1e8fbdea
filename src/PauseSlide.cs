/*
 * On each enable, slides the object 1.38 units along x to its local origin over 0.3 seconds.
 */
using UnityEngine;

public class PauseSlide : MonoBehaviour {
		
	float _time;
	
	public void OnEnable(){
		_time = 0.3F;
		Update();
	}
	
	public void Update(){
		if( _time > 0.0F ){
			_time = Mathf.Max(_time - Time.deltaTime, 0.0F);
		} else {
			_time = 0.0F;
		}
		transform.localPosition = -4.6F * Vector3.right * _time;
	}
}
