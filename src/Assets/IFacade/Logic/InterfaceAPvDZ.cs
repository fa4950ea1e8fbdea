using UnityEngine;

public class InterfaceAPvDZ : IF_Interface
{
	public static bool isAsia = false;

	// in game
	public IF_Text[] levelNumber;
	public SpecialButton[] specButton;		// index k is special 2-k
	public HintBack[] specHint;				// [id] is the hint of specButton[2-id], [4] the shop tutorial
	public EarhtQuakeButton earthQuake;
	public IF_Menu fadeMenu;
	public Transform progressFill;			// scaled along x by the level's progress
	public Transform[] waveMarks;			// placed along the bar at each wave
	public float progressLength = 4.0f;		// length of the bar
	public float progress;
	public IF_ImageMulti1x1 bossIcon;		// index is the boss type
	public CarrotProgress carrotProgress;
	public IF_Menu hintMenu;				// popup of the first-sighting hints
	public HintBack[] hint;					// hints 0..12
	public int currentHint = -1;
	public IF_Menu achievementMenu;			// popup of an achievement got in the level
	public IF_ImageMulti1x1 achievementIcon;
	public IF_Text achievementCaption;
	public IF_Text achievementText;

	// briefing
	public IF_Menu briefingMenu;
	public IF_Text caption;
	public IF_Text text;
	public IF_ButtonColor1x1 skipButton;
	public IF_ButtonColor1x1 secretButton;
	public IF_Text secretButtonText;
	public GameObject[] secretTop;
	public Transform donateButton;

	// menus and shop
	public IF_ContainerAchievement achievementContainer;
	public IF_ContainerShop[] shopContainer;
	public IF_Text[] coinsLabel;
	public IF_ImageMulti1x1[] soundIcon;	// index 0 sound on, 1 off
	public IF_Text[] upgradeLabe;
	public IF_ButtonColor1x1 successBack;
	public IF_Text[] successText;
	public IF_ImageMulti1x1[] successIcon;
	public IF_ButtonColor1x1 notEnoughBuy;
	public IF_Text notEnoughText;
	public IF_ButtonColor1x1 notEnoughClose;
	public IF_Text[] failTexts;
	public IF_ButtonColor1x1 failBack;

	public System.Action<int> choiceCallback;	// 0 buy, 1 upgrade, 2 cancel

	private static string SOUND_KEY = "apvdz_sound";
	private int _carrotCount;
	private int _carrotMarked;
	private int _achievementShown;

	public override void Start()
	{
		base.Start();
		SetSound(PlayerPrefs.GetInt(SOUND_KEY, 1) > 0);
		foreach (IF_Text label in coinsLabel)
		{
			label.SetText(Upgrade.GetCoins().ToString());
		}
	}

	// Level start: wave marks, the level's length is the last value
	public void Init(float[] waveTimes)
	{
		float length = waveTimes[waveTimes.Length - 1];
		for (int i = 0; i < waveMarks.Length; i++)
		{
			bool used = i < waveTimes.Length - 1 && length > 0;
			Vector3 p = waveMarks[i].localPosition;
			p.x = used ? progressLength * waveTimes[i] / length : 0;
			waveMarks[i].localPosition = p;
			if (waveMarks[i].renderer != null)
			{
				waveMarks[i].renderer.enabled = used;
			}
		}
		SetProgress(0);

		_carrotCount = 0;
		_carrotMarked = 0;
		if (GameLogic.carrotKillCount > 0)
		{
			foreach (EnemyAppearance ea in GameLogic.enemyAppearances)
			{
				if (ea.enemyType == ENEMY_TYPE.CARROT)
				{
					_carrotCount++;
				}
			}
		}
		carrotProgress.Init(_carrotCount);

		_achievementShown = 0;
		currentHint = -1;
		foreach (HintBack h in hint)
		{
			h.SetVisible(false);
		}
	}

	public void SetProgress(float value)
	{
		progress = Mathf.Clamp01(value);
		Vector3 s = progressFill.localScale;
		s.x = progress;
		progressFill.localScale = s;
	}

	public void SetBoss(BOSS_TYPE bossType)
	{
		bossIcon.renderer.enabled = bossType != BOSS_TYPE.NONE;
		if (bossType != BOSS_TYPE.NONE && (int)bossType < bossIcon.rect.Length)
		{
			bossIcon.SetIndex((int)bossType);
		}
	}

	// A carrot killed (kill) or one that got through
	public void SetCarrotKillCount(bool kill)
	{
		if (_carrotMarked < _carrotCount)
		{
			_carrotMarked++;
			carrotProgress.Mark(kill);
		}
	}

	// First sighting of an enemy: the hint pauses the game until it is closed (START)
	public void SetHint(int id)
	{
		if (GameLogic.isEnd || id < 0 || id >= hint.Length)
		{
			return;
		}
		GameLogic.Pause();
		currentHint = id;
		for (int i = 0; i < hint.Length; i++)
		{
			hint[i].SetVisible(i == id);
		}
		IF_Menu.Activate(hintMenu.id, true);
	}

	public void CloseHint()
	{
		if (currentHint >= 0)
		{
			hint[currentHint].SetVisible(false);
			currentHint = -1;
		}
	}

	// Next achievement got in this level over the end screen, or the end screen once all are shown
	public void ShowGotAchievement()
	{
		if (_achievementShown < APvDZ_Progress.newAchievements.Count)
		{
			ACHIEVEMENT a = APvDZ_Progress.newAchievements[_achievementShown++];
			string[] strs = AchievementDesc.list[(int)a].description[(int)Localization_APvDZ.language].Split('\n');
			achievementIcon.SetIndex(AchievementDesc.list[(int)a].iconIndex);
			achievementCaption.SetText(strs[0]);
			achievementText.SetText(strs.Length > 4 ? strs[3] + "\n" + strs[4] : strs[1] + "\n" + strs[2]);
			IF_Menu.Activate(achievementMenu.id, true);
			ClickSound(1);
		}
		else if (IF_Menu.active != null)
		{
			IF_Menu.Activate(IF_Menu.active.id);
		}
	}

	public void ToggleSound()
	{
		bool on = AudioListener.volume <= 0f;
		PlayerPrefs.SetInt(SOUND_KEY, on ? 1 : 0);
		SetSound(on);
	}

	private void SetSound(bool on)
	{
		AudioListener.volume = on ? 1f : 0f;
		foreach (IF_ImageMulti1x1 icon in soundIcon)
		{
			icon.SetIndex(on ? 0 : 1);
		}
	}

	// Where the not-enough popup goes back to: the "more charges" menu in game, else the shop
	public void ChangeBack(bool inGame)
	{
		notEnoughClose.action = IF_ACTION.CLOSE_NOT_ENOUGH_BUTTON;
		notEnoughClose.popup = false;
		if (inGame)
		{
			notEnoughClose.menuID = IF_MENU_ID.INGAME_CONTINUE;
			notEnoughClose.value = (int)IF_ACTION.CONTINUE_IN_GAME;
		}
		else if (notEnoughClose.menuID == IF_MENU_ID.INGAME_CONTINUE)
		{
			notEnoughClose.menuID = IF_MENU_ID.SHOP_CONSUMABLE;
			notEnoughClose.value = -1;
		}
	}

	// Coins or upgrades changed
	public void AfterUpgrade()
	{
		foreach (IF_Text label in coinsLabel)
		{
			label.SetText(Upgrade.GetCoins().ToString());
		}
		foreach (IF_ContainerShop shop in shopContainer)
		{
			shop.AfterUpgrade();
		}
		GameLogic.AfterUpgrade();
	}
}
