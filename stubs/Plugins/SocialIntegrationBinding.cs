// Stands in for the social plug-in posting to Facebook and Twitter (a sign-in service):
// the post goes to the log, and the post answers as sent.
using System;
using UnityEngine;

public class SocialIntegrationBinding {
	public static bool FaceBookWallPost(string message, string image, string link, Action<bool> callback) {
		Debug.Log("Facebook post: " + message + " | image " + image + " | link " + link);
		if (callback != null) callback(true);
		return true;
	}

	public static bool TwitterWallPost(string message, string image, string link, Action<bool> callback) {
		Debug.Log("Twitter post: " + message + " | image " + image + " | link " + link);
		if (callback != null) callback(true);
		return true;
	}
}
