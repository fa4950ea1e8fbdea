using UnityEngine;

public class Test_1 : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		Debug.Log("Hello, world!");
	}
	
	// Update is called once per frame
	public void Update () {
		// Logs every frame, so the console gets one line per frame.
		Debug.Log(Time.deltaTime);
	}
}
