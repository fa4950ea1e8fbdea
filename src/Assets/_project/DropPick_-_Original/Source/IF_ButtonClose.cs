/*
 * Hides and disables a button for a countdown each time this object is enabled, showing the
 * remaining whole number, and then shows and enables the button.
 */
using UnityEngine;

public class IF_ButtonClose : IF_Image1x1 {

	float time;
	
	public IF_Text timer;
	public IF_ButtonColor1x1 button;
	
	public void OnEnable () {
    time = 3;
    button.SetDisable (true);
    button.gameObject.active = false;
    Debug.Log ("*** disable ***");	  
	}
	
	public void Update () {
    if (time > 0) {
      // Time runs at 0.66 of real time, so the 3-unit count lasts about 4.5 seconds. The inner
      // check runs once, when time stops being positive.
      time-= Time.deltaTime*0.66f;
      timer.SetText (Mathf.Ceil (time).ToString ("0"));
      if (time <= 0) {
        timer.SetText (string.Empty);
        button.SetDisable (false);
        button.gameObject.active = true;
      }
  	}
	
	}

}
