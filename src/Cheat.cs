using UnityEngine;

// On the sunflower of the main menu: three taps in the full version carry progress over from the trial version and give a bonus, once
public class Cheat : MonoBehaviour
{
	public int tapCount = 3;
	public float tapDelay = 1.0f;		// most seconds between two taps
	public int bonusCoins = 500;

	private static string WAS_CHEAT_KEY = "apvdz_was_cheat";	// also set by any purchase
	private int _taps = 0;
	private float _lastTapTime = -100f;

	public void Tap()
	{
		if (!APvDZ_Platform.canCheat || (APvDZ_Platform.isLite && !Upgrade.WasUnlocked()))
		{
			return;
		}
		// Taps more than tapDelay seconds apart start the series over.
		if (Time.time - _lastTapTime > tapDelay)
		{
			_taps = 0;
		}
		_lastTapTime = Time.time;
		if (++_taps < tapCount)
		{
			return;
		}
		_taps = 0;
		// The used flag is read only after a full series, so later series do nothing but log.
		if (PlayerPrefs.GetInt(WAS_CHEAT_KEY, 0) > 0)
		{
			Debug.Log("Cheat: already used");
			return;
		}
		PlayerPrefs.SetInt(WAS_CHEAT_KEY, 1);

		// the trial's missions 1-7 count as passed, the player goes on from mission 8
		int location = GameLogic.curentLocationNumber;
		// curentLevelNumber is stored under a key per location, so location 0 is selected while
		// the trial's levels are written and then restored.
		GameLogic.curentLocationNumber = 0;
		int level = GameLogic.curentLevelNumber;
		for (int i = 0; i < 7; i++)
		{
			GameLogic.curentLevelNumber = i;
			APvDZ_Progress.SetLevelPoints(1);
		}
		// Index 7 is mission 8. A player who already has points on index 14 keeps the saved level.
		GameLogic.curentLevelNumber = APvDZ_Progress.GetLevelPoints(0, 14) > 0 ? level : Mathf.Max(level, 7);
		GameLogic.curentLocationNumber = location;

		Upgrade.AddCoins(bonusCoins);
		FlurryBinding.LogEvent("Cheat");
		Debug.Log("Cheat: progress carried over from the trial version, bonus " + bonusCoins.ToString() + " coins");
		InputManager.Interface.ClickSound(1);
	}
}
