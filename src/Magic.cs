/*
 * Keeps the screen at the resolution it had at startup, across scene loads, setting it back
 * whenever the size changes.
 */
using UnityEngine;
public class Magic : MonoBehaviour {
	int width;
	int height;
	public void Awake () {
		DontDestroyOnLoad(gameObject);
		width = Screen.width;
		height = Screen.height;
	}
	public void Update () {
		if (width != Screen.width || height != Screen.height) Screen.SetResolution(width, height, Screen.fullScreen);
	}
}
