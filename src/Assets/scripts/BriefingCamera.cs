/*
 * Runs the briefing scene: one briefing, chosen from the current location and level, is shown as a
 * series of lectures. Awake hides every scene object and schedules the secret-level popup. Start
 * picks the briefing, and StartBriefing shows its environment and characters. Each HOLDPOST click
 * moves _phase on, and NextLecture shows that lecture's desk object and texts. After the last
 * lecture the scene loads the location's back level. The tutorial is the exception: Update fades
 * the overlay black and restarts with the level's own briefing.
 */
using UnityEngine;

public class BriefingCamera : InputElementBase
{
	public GameObject[] environment;
	public GameObject[] lecturer;
	public GameObject[] listener_1;
	public GameObject[] listener_2;
	public GameObject[] deskObject;

	private float _time;
	private int _phase;

	private Briefing _briefing;

	public AllLevels allLevels;

	public override void Awake()
	{
		// The field of view comes from the height-to-width ratio. At 1280x720 it is
		// 2*atan(0.7698*0.5625), about 0.818 rad or 46.9 degrees.
		float alpha = 2 * Mathf.Atan(0.7698f * Screen.height / Screen.width);
		camera.fieldOfView = alpha * Mathf.Rad2Deg;
		foreach (GameObject g in environment)
			g.SetActiveRecursively(false);
		foreach (GameObject g in lecturer)
			g.SetActiveRecursively(false);
		foreach (GameObject g in listener_1)
			g.SetActiveRecursively(false);
		foreach (GameObject g in listener_2)
			g.SetActiveRecursively(false);
		foreach (GameObject g in deskObject)
			g.SetActiveRecursively(false);
		// Every pooled object starts hidden, so StartBriefing and NextLecture only need to turn
		// the chosen ones on.
		base.Awake();
		
		// ShowSecret cancels this pending call itself, so an earlier HOLDPOST or BUY click that
		// opens the popup stops it from opening a second time.
		Invoke("ShowSecret", 2.0f);
	}
	
	public void Start()
	{
		// Level 0 uses column 15 of the previous location's row. That briefing is the one the
		// click handler checks to start the second pass.
		if (GameLogic.curentLevelNumber > 0)
			StartBriefing(AllBriefing.list[GameLogic.curentLocationNumber, GameLogic.curentLevelNumber]);
		else
			StartBriefing(AllBriefing.list[GameLogic.curentLocationNumber - 1, 15]);

		// The handler is removed again in OnDestroy.
		IF_Interface.Click += _Click;

		_time = 0.0f;
		_phase = 0;
		(InputManager.Interface as InterfaceAPvDZ).caption.SetText(string.Empty);
		(InputManager.Interface as InterfaceAPvDZ).text.SetText(string.Empty);
		IF_Menu.Activate(IF_MENU_ID.BRIEFING);
		// _phase is 0 here, so this shows the first lecture.
		NextLecture();

		(InputManager.Interface as InterfaceAPvDZ).briefingMenu.SetColor(Color.clear);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		IF_Interface.Click -= _Click;
	}

	/// <summary>
	/// Handles interface actions while the briefing is shown. It returns false when it has reopened
	/// a menu or the secret popup, and true otherwise.
	/// </summary>
	private bool _Click(IF_ACTION action, int value)
	{
		InputManager.Interface.ClickSound(0);
		
		switch (action)
		{
			case IF_ACTION.BRIEFING_HOLDPOST:
				// While the secret popup can be shown, the click opens it, and the lecture does
				// not advance.
				if (ShowSecret())
					return false;

				++_phase;
				if (_phase >= _briefing.lectures.Length)
				{
					// для туториала последнюю фразу показываем дважды
					if (GameLogic.curentLevelNumber == 0 && _briefing == AllBriefing.list[GameLogic.curentLocationNumber - 1, 15])
					{
						(InputManager.Interface as InterfaceAPvDZ).skipButton.SetDisable(true);
						// Update fades the overlay over these 4 seconds and rebuilds the scene
						// when 1 second is left. A _phase of -1 marks that the rebuild is pending.
						_time = 4.0f;
						_phase = -1;
					}
					else
					{
						foreach (GameObject g in deskObject)
							g.SetActiveRecursively(false);
						IF_Interface.menuID = IF_MENU_ID.NO;
						Application.LoadLevelAsync("02_back_" + GameLogic.curentLocationNumber.ToString());
						IF_Menu.Activate(IF_MENU_ID.BLOCK);
					}
				}
				else
				{
					NextLecture();
				}
				break;
			case IF_ACTION.BRIEFING_BUY:
				if (ShowSecret())
					return false;
				
				FlurryBinding.LogEvent("In_shop_from_Briefing");
				break;
			case IF_ACTION.BUY_PLANT:
				ShopLogic.BuyPlant(value);
				break;
			case IF_ACTION.BUY_SPEC:
				ShopLogic.BuySpec(value, true);
				break;
			case IF_ACTION.BUY_SUPER:
				ShopLogic.BuySuper(value);
				break;
			case IF_ACTION.NOT_ENOUGH_BUY:
			case IF_ACTION.BUY_COIN:
				ShopLogic.BuyCoin(value);
				break;
			case IF_ACTION.BUY_BACK:
				IF_Menu.Activate(IF_MENU_ID.BRIEFING);
				return false;
			case IF_ACTION.BACK_FROM_SECRET_SUCCESS:	// bought: the secret popup offers to play
				ShowSecret();
				return false;
			case IF_ACTION.BUY_NOT_ENOUGH_CONTINUE:
				ShopLogic.CloseNotEnough();
				// The follow-up action arrives in value and is dispatched again through this
				// method, with a value of 1.
				return _Click((IF_ACTION)value, 1);
			case IF_ACTION.CHOICE_SUPER:
				if ((InputManager.Interface as InterfaceAPvDZ).choiceCallback != null)
				{
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback(0);
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback = null;
				}
				break;
			case IF_ACTION.CHOICE_COINS:
				if ((InputManager.Interface as InterfaceAPvDZ).choiceCallback != null)
				{
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback(1);
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback = null;
				}
				break;
			case IF_ACTION.CHOICE_CANCEL:
				if ((InputManager.Interface as InterfaceAPvDZ).choiceCallback != null)
				{
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback(2);
					(InputManager.Interface as InterfaceAPvDZ).choiceCallback = null;
				}
				break;
			// ShowSecret sets the button value to 0 when the secret is already bought and 1 when
			// it is not. Value 2 skips the secret.
			case IF_ACTION.SECRET_BUTTON_DOWN:			// show or buy secret	
				switch (value)
				{
					case 0:			//	ok after buy
						foreach (GameObject g in deskObject)
							g.SetActiveRecursively(false);
						IF_Interface.menuID = IF_MENU_ID.NO;
						Application.LoadLevelAsync("02_back_" + GameLogic.curentLocationNumber.ToString());
						IF_Menu.Activate(IF_MENU_ID.BLOCK);
						break;
					case 1:			// buy secret
						// The coin pack index depends on the location, so location 3 buys pack 11.
						ShopLogic.BuyCoin(8 + GameLogic.curentLocationNumber);
						break;
					case 2:			// skip secret
						AllLevels.CloseSecret();
						break;
				}
				break;
		}

		return true;
	}

	/// <summary>
	/// Only runs while _time is positive. The overlay alpha is 2-|2-_time|: 0 at 4 s, 2 at 2 s,
	/// back to 0 at 0 s.
	/// </summary>
	public void Update()
	{
		if (_time <= 0.0f)
			return;

		_time -= Time.deltaTime;

		(InputManager.Interface as InterfaceAPvDZ).briefingMenu.SetColor(Color.black * (2.0f - Mathf.Abs(2.0f - _time)));

		if (_time <= 1.0f && _phase < 0)
		{
			_phase = 0;

			// StartBriefing only switches objects on, so the tutorial scene must be hidden first.
			foreach (GameObject g in environment)
				g.SetActiveRecursively(false);
			foreach (GameObject g in lecturer)
				g.SetActiveRecursively(false);
			foreach (GameObject g in listener_1)
				g.SetActiveRecursively(false);
			foreach (GameObject g in listener_2)
				g.SetActiveRecursively(false);
			foreach (GameObject g in deskObject)
				g.SetActiveRecursively(false);

			// With level 0 this is column 0 of the current location, not the tutorial briefing.
			StartBriefing(AllBriefing.list[GameLogic.curentLocationNumber, GameLogic.curentLevelNumber]);
			NextLecture();
		}

		if (_time <= 0.0f)
		{
			(InputManager.Interface as InterfaceAPvDZ).briefingMenu.SetColor(Color.clear);
			(InputManager.Interface as InterfaceAPvDZ).skipButton.SetDisable(false);
		}
	}

	/// <summary>
	/// Activates the environment by index, and each character whose enum casts to a non-negative
	/// value. It hides nothing, so callers must hide the previous scene first.
	/// </summary>
	public void StartBriefing(Briefing briefing)
	{
		_phase = 0;
		_briefing = briefing;

		environment[briefing.environmentID].SetActiveRecursively(true);

		if ((int)briefing.lecturer >= 0)
			lecturer[(int)briefing.lecturer].SetActiveRecursively(true);
		if ((int)briefing.listener_1 >= 0)
			listener_1[(int)briefing.listener_1].SetActiveRecursively(true);
		if ((int)briefing.listener_2 >= 0)
			listener_2[(int)briefing.listener_2].SetActiveRecursively(true);
	}

	/// <summary>
	/// Shows only the current phase's desk object, or none if its enum is negative, and then its
	/// caption and text. _phase must index into lectures.
	/// </summary>
	public void NextLecture()
	{
		foreach (GameObject g in deskObject)
			g.SetActiveRecursively(false);

		if ((int)(_briefing.lectures[_phase].deskObject) >= 0)
			deskObject[(int)(_briefing.lectures[_phase].deskObject)].SetActiveRecursively(true);

		(InputManager.Interface as InterfaceAPvDZ).caption.SetText(_briefing.lectures[_phase].caption);
		(InputManager.Interface as InterfaceAPvDZ).text.SetText(_briefing.lectures[_phase].text);
	}

	public override PRIORITY priority
	{
		get
		{
			return PRIORITY.BONUS;
		}
	}

	protected override bool CanProcess()
	{
		if (_phase >= 0)
		{
		}

		return false;
	}

	/// <summary>
	/// Opens the secret popup when the current location and level have a secret entry and
	/// AllLevels.MustPlaySecret agrees. The button then reads Play if the secret is bought, and Buy
	/// otherwise. Returns whether the popup was opened.
	/// </summary>
	private bool ShowSecret()
	{
		CancelInvoke();
		if (allLevels.secret[GameLogic.curentLocationNumber][GameLogic.curentLevelNumber] != null &&
				AllLevels.MustPlaySecret())
		{
			IF_Menu.Activate(IF_MENU_ID.SECRET, true);

			if (AllLevels.WasBoughtSecret())
			{
				(InputManager.Interface as InterfaceAPvDZ).secretButtonText.SetText(LocalizedTexts.values[(int)TEXT_ID.PLAY_BUTTON].values[(int)Localization_APvDZ.language]);
				(InputManager.Interface as InterfaceAPvDZ).secretButton.value = 0;
				(InputManager.Interface as InterfaceAPvDZ).secretTop[0].SetActiveRecursively(false);
				(InputManager.Interface as InterfaceAPvDZ).secretTop[1].transform.renderer.enabled = true;
			}
			else
			{
				(InputManager.Interface as InterfaceAPvDZ).secretButtonText.SetText(LocalizedTexts.values[(int)TEXT_ID.BUY_BUTTON].values[(int)Localization_APvDZ.language]);
				(InputManager.Interface as InterfaceAPvDZ).secretButton.value = 1;
				(InputManager.Interface as InterfaceAPvDZ).secretTop[1].transform.renderer.enabled = false;
			}
			return true;
		}

		return false;
	}
}
