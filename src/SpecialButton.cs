/*
 * Runs an in-level power-up button: it shows the charge count, greys out when the power-up can't
 * be used, and blinks to suggest using it. StartLevel decides per level whether the button is
 * available and resets its state. Update refreshes the count, disabled colour and blink frame each
 * frame, while Press, Move and Release handle the pointer and fire the click. AddExtra grants
 * temporary charges that UseExtra spends, and WinLevel stores those left at a win.
 */
using UnityEngine;

public class SpecialButton : IF_ImageMulti1x1 {
	public Color disabledColor = Color.gray;
	public Color colorOver = Color.red;
	public IF_Text specLabel;
	public IF_Image1x1 specDot;
	public HintBack specHint;
	public IF_ACTION action = IF_ACTION.NULL;
	public IF_MENU_ID menuID = IF_MENU_ID.NULL;
	public int id = -1;
	bool _canUse ;
	bool _disabled;
	public int value;
	public bool popup;
	bool _over;
	/// <summary>
	/// The -100 value keeps the first Update from matching the real count, so the label gets
	/// refreshed.
	/// </summary>
	int _count = -100;
	float _lockTime;
	float _time;
	int _extra;

	public override InputElementBase Press (Vector2 position) {
		InputElementBase element = base.Press(position);
		// The button claims the press only when the base ignored it, it is enabled and it isn't
		// showing the unavailable frame 0.
		if (!_disabled && index > 0 && element == null && HitTest(position)) {
			element = this;
			_over = true;
			SetColor(colorOver);
		}
		return element;
	}
	
	public override bool Move (Vector2 position) {
		if (base.Move(position)) {
			// While the button is held, crossing its edge toggles the highlight.
			if (HitTest(position) ^ _over) {
				_over = !_over;
				SetColor(_over ? colorOver : color);
			}
			return true;
		}
		return false;
	}
	
	public override void Release (Vector2 position, Vector2 speed) {
		if (enabled && gameObject.active) {
			if (_over) {
				_over = false;
				// The menu opens when no Click handler is set or the handler returns true;
				// otherwise only IF_Interface.menuID is set, if a menu is given.
				if (IF_Interface.Click == null || IF_Interface.Click(action, value) || IF_Interface.Click == null) IF_Menu.Activate(menuID, popup);
				else if (menuID != IF_MENU_ID.NULL) IF_Interface.menuID = menuID;
				if (!_disabled) SetColor(color);
			}
		}
		base.Release(position, speed);
	}

	public void StartLevel () {
		// Levels are numbered 15 per location from 1: location 1, level 13 gives 15 + 13 + 1 = 29,
		// which makes the button unavailable.
		int levelIndex = GameLogic.curentLocationNumber * 15 + GameLogic.curentLevelNumber + 1;
		if (levelIndex == 13 || levelIndex == 29 || levelIndex == 34 || levelIndex == 42 || id == (int)SPEC_TYPE.FERTILIZER && APvDZ_Progress.GetLevelPoints(0,5) <= 0 || id == (int)SPEC_TYPE.STREAM && APvDZ_Progress.GetLevelPoints(0,7) <= 0 || id ==  (int)SPEC_TYPE.ARMAGEDDON && APvDZ_Progress.GetLevelPoints(0,13) <= 0) _canUse = false;
		else _canUse = true;
		if (! _canUse) {
			specLabel.renderer.enabled = specDot.renderer.enabled = false;
			SetIndex(0);
		} else {
			specLabel.renderer.enabled = specDot.renderer.enabled = true;
			SetIndex(1);
		}
		_count = -100;
		_disabled = false;
		SetColor(color);
		_lockTime = 0f;
		_time = 0f;
		_extra = 0;
		Update();
	}

	public void WinLevel () {
		// Extra charges left unused at a win are added permanently to the stored count.
		if (_extra > 0) {
			Upgrade.AddSpec(id, _extra);
			_extra = 0;
		}
	}

	public void SetLockTime () {
		_lockTime = 3f;
	}

	public void Update () {
		if (index > 0) {
			// A negative _extra counts as 0 here; the label shows at most 99.
			int charges = Upgrade.GetSpec(id) + Mathf.Max(_extra, 0);
			if (_count != charges) {
				_count = charges;
				specLabel.SetText(Mathf.Min(99, _count).ToString());
				specLabel.renderer.enabled = specDot.renderer.enabled = true;
			}
			bool disable = GameLogic.isEnd || GameLogic.isStartingLevel;
			// The suggestion rules make exactly one of stream and armageddon blink once 7 or more
			// enemies are present: stream when it has more charges than armageddon, otherwise
			// armageddon.
			bool suggest = BaseEnemy.all.Count >= 7;
			switch (id) {
			case (int)SPEC_TYPE.FERTILIZER:
				disable = disable || ! Fertilizer.CanRestore();
				suggest = !disable && Fertilizer.GetCount() <= 2;
				break;
			case (int)SPEC_TYPE.STREAM:
				// The lock from SetLockTime counts down only while the game runs.
				if (!GameLogic.isPause && _lockTime > 0) _lockTime -= Time.deltaTime;
				disable = disable || _lockTime > 0;
				suggest = suggest && Upgrade.GetSpec((int)SPEC_TYPE.ARMAGEDDON) < Upgrade.GetSpec((int)SPEC_TYPE.STREAM);
				break;
			case (int)SPEC_TYPE.ARMAGEDDON:
				disable = disable || ! GameLogic.CanAnnihilation();
				suggest = suggest && ! (Upgrade.GetSpec((int)SPEC_TYPE.STREAM) > Upgrade.GetSpec((int)SPEC_TYPE.ARMAGEDDON));
				break;
			}
			if (disable ^ _disabled) {
				_disabled = disable;
				SetColor(_disabled ? disabledColor : color);
				if (_disabled) _time = 0f;
			}
			if (!GameLogic.isPause) {
				_time += Time.deltaTime;
				// After 12 s enabled with a suggestion, the timer jumps to -4, giving 4 s of
				// blinking between frames 1 and 2 every 0.25 s; becoming disabled resets the
				// timer.
				if (_time > 12f && !_disabled && suggest) _time = -4f;
				if (_time < 0) SetIndex(Mathf.Repeat(_time, 0.5f) > 0.25f ? 1 : 2);
				else SetIndex(1);
			}
		}
	}

	public void AddExtra () {
		specLabel.renderer.enabled = specDot.renderer.enabled = true;
		SetIndex(1);
		specHint.SetVisible(true);
		// Two temporary charges; a negative stored count is first raised to zero.
		_extra = 2;
		if (Upgrade.GetSpec(id) < 0) Upgrade.AddSpec(id, -Upgrade.GetSpec(id));
	}

	public bool UseExtra () {
		// Returns true while a charge remained: after AddExtra the first two calls succeed and the
		// third leaves -1.
		return (--_extra) >= 0;
	}

	static public bool UseExtra (int id) {
		// Buttons are looked up in reverse order: id 0 uses specButton[2].
		return ((InterfaceAPvDZ)InputManager.Interface).specButton[2 - id].UseExtra();
	}
}
