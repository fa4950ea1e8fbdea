/*
 * Drives the main menu scene by subscribing one handler to the shared interface click event and
 * routing each action to scene loads, shop and upgrade calls, social posts, choice callbacks and
 * analytics events. Start scales and places the background, fills the upgrade labels and checks at
 * most once per run whether to offer the upgrade menu. OnDestroy removes the subscription.
 * Facebook and Twitter posts follow one pattern: a busy flag, a per-achievement posted check, and
 * an asynchronous callback that records success and refreshes the open achievement button. Update
 * watches typed keys for short codes.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterfaceLogicMainMenu : MonoBehaviour
{
	public Transform back;
	/// <summary>
	/// Shared busy flags, set while a Facebook or Twitter post is in flight so that a second tap is
	/// ignored until the callback, or a failed start, clears them.
	/// </summary>
	public static bool fPosting = false;
	public static bool tPosting = false;
	
	private float m_LastKeyTime;
	private string m_Keys = string.Empty;
	/// <summary>
	/// Seconds with no key held after which the typed buffer is discarded.
	/// </summary>
	public float m_ClearDelay = 2f;

	/// <summary>
	/// Codes are compared against the lowercased typed buffer; entries 0, 1 and 2 open the debug
	/// menu, wipe PlayerPrefs and grant coins.
	/// </summary>
	public List<string> m_Codes = new List<string>();

	/// <summary>
	/// Static, so it survives scene reloads and the upgrade offer is checked only on the first
	/// Start of the run.
	/// </summary>
	private static bool _wasProposal = false;
	public void Start()
	{
		// Click is reached through the type, so the handler must be removed in OnDestroy or the
		// event would keep calling into a destroyed menu.
		IF_Interface.Click += _Click;
		SetUpgradeText();
		// Scales relative to a 1024-wide reference and a 0.01 pixel size; for example, width 2048
		// at pixel size 0.01 doubles the scale.
		back.localScale *= InputManager.dimentions.x/1024f*InputManager.pixelSize/0.01f;
		// Moves the background down by the camera's orthographic half-height.
		back.position = -Vector3.up*Camera.main.orthographicSize;
				
		if (!_wasProposal)
		{
			_wasProposal = true;
			
			// The offer is shown only in the lite build, while the upgrade is still locked and
			// level 0 of location 0 has points.
			if (APvDZ_Platform.isLite && !Upgrade.WasUnlocked() && APvDZ_Progress.GetLevelPoints(0, 0) > 0)
			{
				IF_Menu.Activate(IF_MENU_ID.CHOICE_UPGRADE_MENU, true);
			}
		}
	}
	public void OnDestroy()
	{
		IF_Interface.Click -= _Click;
	}
	
	/// <summary>
	/// Returns false from the back, play, upgrade-redirect and map value 3-or-more branches, and
	/// passes through the nested call's result for CLOSE_NOT_ENOUGH_BUTTON; every other path
	/// returns true. The click sound plays for every action.
	/// </summary>
	bool _Click(IF_ACTION action, int value)
	{
		InputManager.Interface.ClickSound(0);
		switch (action)
		{
		case IF_ACTION.BACK_TO_MAIN_MENU: // go back to menu
			((InterfaceAPvDZ)InputManager.Interface).successBack.action = IF_ACTION.NONE;
			IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
			Application.LoadLevelAsync("01_menu");
			return false;
			
		case IF_ACTION.PLAY_LEVEL_BUTTON: //play level
			if(value >= 0)
			{
				// Location and level are packed as location*15+level; for example, 17 gives
				// location 1, level 2. A negative value keeps the current pair.
				GameLogic.curentLocationNumber = value/15;
				GameLogic.curentLevelNumber = value%15;
			}
			IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
			IF_Interface.menuID = IF_MENU_ID.NONE;
			// Only a value of 0 or below loads the intro; any other value loads the briefing.
			if (value > 0)
			{
				Application.LoadLevelAsync("03_briefing");
			}
			else
			{
				Application.LoadLevelAsync("04_intro");
			}
			return false;
			
		case IF_ACTION.UPGRADE_PLUS_BUTTON:
			if(value >= 0)
			{
				// Packs entity*3+level; for example, 7 sets entity 2 to level 1.
				Upgrade.SetValue((UPGRADE_ENTITY)(value / 3), (byte)(value % 3));
				SetUpgradeText();
			}
			break;
		case IF_ACTION.SOUND_BUTTON:
			FlurryBinding.LogEvent("Main_Menu_Sound");
			
			((InterfaceAPvDZ)InputManager.Interface).ToggleSound();
			break;
		case IF_ACTION.SHOP_BUTTON:
			FlurryBinding.LogEvent("In_shop_from_Main_Menu");
			break;
		case IF_ACTION.BUY_PLANT:
			ShopLogic.BuyPlant(value);
			break;
		case IF_ACTION.BUY_SPECS:
			ShopLogic.BuySpec(value, true);
			break;
		case IF_ACTION.BUY_SUPERSPEC:
			ShopLogic.BuySuper(value);
			break;
		case IF_ACTION.NOT_ENOUGH_BUY:
		case IF_ACTION.BUY_COINS:
			ShopLogic.BuyCoin(value);
			break;
		case IF_ACTION.REVERT_UPGRADE:
			Upgrade.Reset();
			break;
		case IF_ACTION.FACEBOOK_BUTTON:
			FlurryBinding.LogEvent("Facebook_menu");
			fPost((ACHIEVEMENT)value);
			break;
		case IF_ACTION.TWITTER_BUTTON:
			FlurryBinding.LogEvent("Twitter_menu");
			tPost((ACHIEVEMENT)value);
			break;
		case IF_ACTION.DEBUG_MONEY:
			Upgrade.AddCoins(1000);
			break;
		case IF_ACTION.CLOSE_NOT_ENOUGH_BUTTON:
			ShopLogic.CloseNotEnough();
			// Treats value as the next action to run, with value 1, and returns that call's
			// result.
			return _Click((IF_ACTION)value, 1);
		case IF_ACTION.MAPSCREEN_PRESS:
			// In the lite build with the upgrade locked, tapping any location past the first after
			// earning points on level 0,6 opens the upgrade menu instead.
			if(APvDZ_Progress.GetLevelPoints(0, 6) > 0 && value > 0 && APvDZ_Platform.isLite && !Upgrade.WasUnlocked())
			{
				FlurryBinding.LogEvent("In_Upgrade_from_location_select", true);
				IF_Menu.Activate(IF_MENU_ID.MAIN_UPGRADE);
				return false;
			}
			// Values of 3 and above load nothing.
			if(value >= 3)
			{
				return false;
			}
			if(value >= 0)
			{
				GameLogic.curentLocationNumber = value;
			}
			IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
			IF_Interface.menuID = IF_MENU_ID.NONE;
			
			
			// The intro plays only for location 0 while the stored level number is 0; a negative
			// value therefore goes to the briefing.
			if (value == 0 && GameLogic.curentLevelNumber == 0)
			{
				Application.LoadLevelAsync("04_intro");
			}
			else
			{
				Application.LoadLevelAsync("03_briefing");
			}
			break;
		case IF_ACTION.SELECT_BUY_OR_RESTORE:
			if(value == 0 || value == 10)
			{
				// Without a store link, the purchase falls back to coin pack 7 instead of opening
				// a URL.
				if(string.IsNullOrEmpty(APvDZ_Platform.buyLink))
				{
					ShopLogic.BuyCoin(7);
					Debug.Log ("No link!");
				}
				else
				{
					Application.OpenURL(APvDZ_Platform.buyLink);
				}
				switch (value)
				{
				case 0:
					FlurryBinding.LogEvent("Full_Game_Lite_Version");
					break;
				case 10:
					FlurryBinding.LogEvent("Buy_Game_Lite_Version");
					break;
				}
			}
			else
			{
				Debug.Log ("Restore upgrade");
				// Other values map to upgrade index value-1; for example, 3 restores upgrade 2.
				ShopLogic.RestoreUpgrade(value-1);
			}
			break;
		case IF_ACTION.MENU_BGRND:

				// Background taps are forwarded to a Cheat component only if one exists in the
				// scene.
				Cheat cheat = (Cheat)FindObjectOfType(typeof(Cheat));
				if(cheat != null)
				{
					cheat.Tap();
				}
			break;
		case IF_ACTION.MENU_SELECT:
			switch (value)
			{
			case 0:
				FlurryBinding.LogEvent("Main_Menu_Play");
				break;
			case 1:
				FlurryBinding.LogEvent("Main_Menu_Achievements");
				break;
			case 2:
				FlurryBinding.LogEvent("Later_Game_Lite_Version");
				break;
			case 3:
				FlurryBinding.LogEvent("Main_Menu_Credits");
				break;
			case 4:
				IF_Menu.Activate(IF_MENU_ID.MAIN_GIFT);
				break;
			}
			break;
		case IF_ACTION.EXIT:
			Application.Quit();
			break;
		case IF_ACTION.CHOICE_BUY:
			// Each choice button calls the pending callback with its own code (buy 0, upgrade 1,
			// cancel 2) and then clears it, so the callback fires once.
			if (((InterfaceAPvDZ)InputManager.Interface).choiceCallback != null)
			{
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback(0);
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback = null;
			}
			break;
		case IF_ACTION.CHOICE_UPGRADE:
			if (((InterfaceAPvDZ)InputManager.Interface).choiceCallback != null)
			{
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback(1);
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback = null;
			}
			break;
		case IF_ACTION.CHOICE_CANCEL:
			if (((InterfaceAPvDZ)InputManager.Interface).choiceCallback != null)
			{
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback(2);
				((InterfaceAPvDZ)InputManager.Interface).choiceCallback = null;
			}
			break;

		case IF_ACTION.GOTO_FINAL:
			// Location 3 is set before the final scene loads.
			GameLogic.curentLocationNumber = 3;
			Application.LoadLevelAsync("05_final");
			break;
		case IF_ACTION.HNS: // after the unlock: the menu set before the success popup
			IF_Menu.Activate(IF_Interface.menuID);
			break;
		case IF_ACTION.LEAVE_GAME_REVIEW:
			Review_APvDZ.Leave();
			break;
		}
		return true;
	}
	/// <summary>
	/// Writes labels 0 to 6, so upgradeLabe needs at least seven entries; called from Start and
	/// after each upgrade change.
	/// </summary>
	void SetUpgradeText()
	{
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[0].SetText("Sunflower: " + Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[1].SetText("Tomato: " + Upgrade.GetValue(UPGRADE_ENTITY.TOMATO));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[2].SetText("Corn: " + Upgrade.GetValue(UPGRADE_ENTITY.CORN));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[3].SetText("Peas: " + Upgrade.GetValue(UPGRADE_ENTITY.PEAS));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[4].SetText("Cucumber: " + Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[5].SetText("Pumpkin: " + Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN));
		((InterfaceAPvDZ)InputManager.Interface).
			upgradeLabe[6].SetText("Pepper: " + Upgrade.GetValue(UPGRADE_ENTITY.PEPPER));
	}
	void fPost(ACHIEVEMENT id)
	{
		if (fPosting)
		{
			return;
		}
		if (APvDZ_Progress.WasPostedFacebook(id))
		{
			return;
		}
		fPosting = true;
		
		string[] strs = AchievementDesc.list[(int)id].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.values[(int)TEXT_ID.SOCIAL_DONE].values[(int)Localization_APvDZ.language];
		message += (" "+strs[1]);
		if (!string.IsNullOrEmpty(strs[2]))
		{
			message += (" "+strs[2]);
		}
		if (APvDZ_Platform.current == PLATFORM.GooglePlay_RUS
			||  APvDZ_Platform.current == PLATFORM.AmazonShop_RUS
			||  APvDZ_Platform.current == PLATFORM.Samsung_RUS
			||  APvDZ_Platform.current == PLATFORM.SamsungGalaxyShop
			)
		{
			message += "\nСуперперцы против Зомби";
		}
		else 
		{
			message += "\nin \"I Am Vegend: Zombiegeddon\"";
		}

		// A true return means the post started: the open achievement button refreshes now and
		// again in the callback, which records success and clears fPosting. A false return clears
		// the flag at once so the user can retry.
		if (SocialIntegrationBinding.FaceBookWallPost(
			message,
			"http://game-site.example/achiv/" + APvDZ_Progress.GetAchievementFileName(id) + ".png",
			APvDZ_Platform.social_link, 
			(bool res)=>
		    {
				if (res)
				{
					APvDZ_Progress.PostFacebook(id);
				}
				
				fPosting = false;
                IF_ButtonAchievement ach = ((InterfaceAPvDZ)InputManager.Interface).achievementContainer.currentOpen;
				if (ach != null)
				{
					ach.OnEnable();
				}
			}))
		{
			IF_ButtonAchievement ach = ((InterfaceAPvDZ)InputManager.Interface).achievementContainer.currentOpen;
			if (ach != null)
			{
				ach.OnEnable();
			}
		}
		else
		{
			fPosting = false;
		}
	}
	/// <summary>
	/// Same flow as fPost, but ends with a hashtag line and passes only the image file name rather
	/// than a full address.
	/// </summary>
	void tPost(ACHIEVEMENT id)
	{
		if (tPosting)
		{
			return;
		}
		if (APvDZ_Progress.WasPostedTwitter(id))
		{
			return;
		}
		tPosting = true;

		string[] strs = AchievementDesc.list[(int)id].description[(int)Localization_APvDZ.language].Split('\n');
		string message = LocalizedTexts.values[(int)TEXT_ID.SOCIAL_DONE].values[(int)Localization_APvDZ.language];
		message += (" "+strs[1]);
		if (!string.IsNullOrEmpty(strs[2]))
		{
			message += (" "+strs[2]);
		}
		if (APvDZ_Platform.current == PLATFORM.GooglePlay_RUS || APvDZ_Platform.current == PLATFORM.AmazonShop_RUS
			||  APvDZ_Platform.current == PLATFORM.Samsung_RUS
			||  APvDZ_Platform.current == PLATFORM.SamsungGalaxyShop
			)
		{
			message += "\n#Суперперцы";
		}
		else
		{
			message += "\n#IAmVegend";
		}

		if (SocialIntegrationBinding.TwitterWallPost(
			message,
			APvDZ_Progress.GetAchievementFileName(id) + ".png",
			APvDZ_Platform.social_link, 
			(bool res)=>
		    {
				if (res)
				{
					APvDZ_Progress.PostTwitter(id);
				}

				tPosting = false;
                IF_ButtonAchievement ach = ((InterfaceAPvDZ)InputManager.Interface).achievementContainer.currentOpen;
				if (ach != null)
				{
					ach.OnEnable();
				}
			}))
		{
			IF_ButtonAchievement ach = ((InterfaceAPvDZ)InputManager.Interface).achievementContainer.currentOpen;
			if (ach != null)
			{
				ach.OnEnable();
			}
		}
		else
		{
			tPosting = false;
		}
	}

	public void Update()
	{
        // Short code handling
		if (Input.anyKey)
		{
			m_LastKeyTime = Time.time;
		}
		else if (Time.time - m_LastKeyTime > m_ClearDelay)
		{
			// The buffer clears only after m_ClearDelay seconds with no key held; with the default
			// of 2, a 3-second pause restarts the code.
			m_Keys = string.Empty;
		}
		
		// Input is lowercased, so codes match only if they are stored in lowercase.
		m_Keys += Input.inputString.ToLower();
		
		// The whole buffer must equal a code, and the buffer is emptied after any match.
		if (m_Codes.Contains(m_Keys))
		{
			Debug.Log (m_Keys);
			if (m_Keys == m_Codes[0])
			{
				IF_Menu.Activate(IF_MENU_ID.DEBUG);
			}

			if (m_Keys == m_Codes[1])
			{
				PlayerPrefs.DeleteAll();
			}

			if (m_Keys == m_Codes[2])
			{
				Upgrade.AddCoins(500);
			}
			m_Keys = string.Empty;
		}	
	}
}
