/*
 * Asks the player for a review until they accept. Leave shows a localized two-button alert unless
 * the stored flag is set, and ReviewCallback opens the platform review link and sets the flag when
 * button 1 is pressed.
 */
using UnityEngine;

public class Review_APvDZ {
	static string _KEY_REVIEW = "APvDZ_Reviw";
	/// <summary>
	/// The flag lives in PlayerPrefs; assigning false writes nothing.
	/// </summary>
	static bool _hasBeenLeft {get {return PlayerPrefs.GetInt(_KEY_REVIEW, 0) > 0;} set {if (value) PlayerPrefs.SetInt(_KEY_REVIEW, 1);}}
	public static void Leave () {
		Debug.Log ("Review_APvDZ");
		if (!_hasBeenLeft) {
			string[] str = LocalizedTexts.values[29].values[(int)Localization_APvDZ.language].Split("\n"[0]);
			Debug.Log (AMAlerts.Show(str[0], str[1], new string[]{LocalizedTexts.values[48].values[(int)Localization_APvDZ.language], LocalizedTexts.values[47].values[(int)Localization_APvDZ.language]}, ReviewCallback));
		}
	}

	public static void ReviewCallback (int index) {
		Debug.Log("Review_APvDZ ClickedButtonAtIndex "+index);
		if (index == 1) {
			Application.OpenURL(APvDZ_Platform.review_link);
			_hasBeenLeft = true;
		}
	}
}
