// Stands in for the Flurry analytics plug-in: events go to the log.
using UnityEngine;

public class FlurryBinding {
	public static void LogEvent(string eventName) {
		Debug.Log("Flurry event: " + eventName);
	}

	public static void LogEvent(string eventName, bool isTimed) {
		Debug.Log("Flurry event: " + eventName + (isTimed ? " (timed)" : ""));
	}
}
