using UnityEngine;

// On the main camera: shakes it, and lets plants draw their aim after the scene is rendered
public class CameraDebug : MonoBehaviour {
	public static event System.Action onPostRenderCallback;
	public float amplitude = 0.1f;
	
	static CameraDebug _this = null;
	Vector3 _position;
	float _time;
	float _length = 1f;
	
	public void Awake () {
		_this = this;
	}
	
	public void OnDestroy () {
		if (_this == this) _this = null;
	}
	
	public static void Shake () {
		Shake(0.5f);
	}
	
	// shake for the given time in seconds, then put the camera back
	public static void Shake (float time) {
		if (_this == null) return;
		if (_this._time <= 0) _this._position = _this.transform.localPosition;
		_this._length = _this._time = Mathf.Max(_this._time, time);
	}
	
	public void LateUpdate () {
		if (_time <= 0) return;
		_time -= Time.deltaTime;
		if (_time <= 0) {
			transform.localPosition = _position;
		} else {
			float power = amplitude * _time / _length;
			transform.localPosition = _position + new Vector3(Mathf.Sin(_time * 71f), Mathf.Cos(_time * 53f), 0) * power;
		}
	}
	
	public void OnPostRender () {
		if (onPostRenderCallback != null) onPostRenderCallback();
	}
}
