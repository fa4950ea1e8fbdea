// Stands in for the device's native alert dialog: keeps the open dialog until Answer(button) is called
// (the player's `alert N` command).
using System;
using UnityEngine;

public class AMAlerts {
	// The open dialog; buttons is null when none is open
	public static string title;
	public static string message;
	public static string[] buttons;
	public static Action<int> callback;

	public static bool Show(string title, string message, string[] buttons, Action<int> callback) {
		AMAlerts.title = title;
		AMAlerts.message = message;
		AMAlerts.buttons = buttons;
		AMAlerts.callback = callback;
		Debug.Log("Alert: " + title + " | " + message + " | " + string.Join(" | ", buttons));
		return true;
	}

	// Closes the open dialog and answers with button index
	public static void Answer(int index) {
		Action<int> cb = callback;
		title = null;
		message = null;
		buttons = null;
		callback = null;
		if (cb != null) cb(index);
	}
}
