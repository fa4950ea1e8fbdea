/*
 * Runs a horizontal pager of location pages set 5.12 units apart, with three pages on the android
 * and winStoreMetro platforms and four elsewhere. OnEnable places it on the current location and
 * fills in locks and level counts. Press, Move and Release turn touches into a snap target or a
 * button tap, and Update animates to that target, stores the page in
 * GameLogic.curentLocationNumber and lights its dot.
 */
using UnityEngine;

public class IF_ContainerLocation : IF_Container
{
	public IF_ButtonColor1x1[] locationButtons;

	public IF_ImageMulti1x1[] locationLocks;

	public IF_Text[] captionNumber;

	public IF_Image1x1[] points;

	private bool _wasMove;

	private float _oldDir;

	private Vector2 _oldPosition = Vector2.zero;

	/// <summary>
	/// Holds the target page times 5.12 as a positive number; -100 means no snap is running, and
	/// presses are refused during one.
	/// </summary>
	private float _target = -100f;

	public void Start()
	{
		if(APvDZ_Platform.current == PLATFORM.android || APvDZ_Platform.current == PLATFORM.winStoreMetro) {
			Object.Destroy(captionNumber[3].transform.parent.gameObject);
			Object.Destroy(points[3].gameObject);
		}
	}

	public void OnEnable()
	{
        if (size.y > 10f)
        {
            return;
        }
		transform.localPosition = new Vector3(-5.12f * Mathf.Min(GameLogic.curentLocationNumber, (APvDZ_Platform.current == PLATFORM.android || APvDZ_Platform.current == PLATFORM.winStoreMetro) ? 2 : 3), transform.localPosition.y, 0f);
		// Lock frame 0 means open here; a locked lite build also opens both locations after level
		// (0, 6).
		if (APvDZ_Progress.GetLevelPoints(0, 14) > 0 || ((APvDZ_Progress.GetLevelPoints(0, 6) > 0) && (APvDZ_Platform.isLite && !Upgrade.WasUnlocked())))
		{
			locationLocks[1].SetIndex(0);
			locationButtons[1].SetDisable(false);
		}
		else
		{
			locationLocks[1].SetIndex(1);
			locationButtons[1].SetDisable(true);
		}
		if (APvDZ_Progress.GetLevelPoints(1, 14) > 0 || ((APvDZ_Progress.GetLevelPoints(0, 6) > 0) && (APvDZ_Platform.isLite && !Upgrade.WasUnlocked())))
		{
			locationLocks[2].SetIndex(0);
			locationButtons[2].SetDisable(false);
		}
		else
		{
			locationLocks[2].SetIndex(1);
			locationButtons[2].SetDisable(true);
		}
		for (int i = 0; i < 3; i++)
		{
			int curentLevelNumber = GameLogic.GetCurentLevelNumber(i);
			// A location with no current level shows 15 when the full game has points on level 14,
			// or 7 in a locked lite build with points on level 6.
			if (curentLevelNumber == 0) {
				if ((!APvDZ_Platform.isLite || Upgrade.WasUnlocked()) && APvDZ_Progress.GetLevelPoints(i, 14) > 0) {
					curentLevelNumber = 15;
				}
				if ((APvDZ_Platform.isLite && !Upgrade.WasUnlocked()) && APvDZ_Progress.GetLevelPoints(i, 6) > 0) {
					curentLevelNumber = 7;
				}
			}
			captionNumber[i].SetText(curentLevelNumber.ToString() + "/15");
		}
	}

	public override bool HitTest(Vector2 position)
	{
		float offsetY = transform.position.y - _center.y - position.y;
		return offsetY < size.y * 0.5f && offsetY > -(size.y * 0.5f);
	}

	public override InputElementBase Press(Vector2 position)
	{
		if (HitTest(position) && _target < 0f)
		{
			_oldPosition = position;
			_wasMove = false;
			return this;
		}
		return null;
	}

	public override bool Move(Vector2 position)
	{
		if (CanProcess())
		{
			// A drag starts after 5 pixels of sideways travel and is clamped to the last page;
			// _oldDir keeps the sign of the last step.
			if (_wasMove || Mathf.Abs((_oldPosition - position).x) > 5f * InputManager.pixelSize)
			{
				float delta = _oldPosition.x - position.x;
				if (delta != 0f)
				{
					_oldDir = Mathf.Sign(delta);
				}
                transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x - delta, -(APvDZ_Platform.current==PLATFORM.android || APvDZ_Platform.current == PLATFORM.winStoreMetro ? 10.24f : 15.36f), 0f), transform.localPosition.y, 0f);
				_oldPosition = position;
				_wasMove = true;
			}
			return true;
		}
		return false;
	}

	public override void Release(Vector2 position, Vector2 speed)
	{
		if (!_wasMove)
		{
			// A tap beyond 3.32 steps one page: at x = -5.12 a right tap targets 10.24 and a left
			// tap targets 0, and targets past either end are dropped.
			if (position.x > 3.32f)
			{
				_target = -(Mathf.Round(transform.localPosition.x / 5.12f) - 1f) * 5.12f;
                if (_target > (APvDZ_Platform.current == PLATFORM.android || APvDZ_Platform.current == PLATFORM.winStoreMetro ? 10.24f : 15.36f))
                {
					_target = -100f;
				}
			}
			else if (position.x < -3.32f)
			{
				_target = -(Mathf.Round(transform.localPosition.x / 5.12f) + 1f) * 5.12f;
				if (_target < 0f)
				{
					_target = -100f;
				}
			}
			else
			{
				IF_ButtonColor1x1 button = (IF_ButtonColor1x1)base.Press(_oldPosition);
				if (button != null)
				{
					Debug.Log(button.gameObject.name);
					button.Release(_oldPosition, Vector2.zero);
				}
			}
		}
		else if (_oldDir < 0.0)
		{
			// Snaps in the direction of the last step: at x = -7, a rightward step gives 5.12 and
			// any other gives 10.24.
			_target = -Mathf.Ceil(transform.localPosition.x / 5.12f) * 5.12f;
		}
		else
		{
			_target = -Mathf.Floor(transform.localPosition.x / 5.12f) * 5.12f;
		}
		base.Release(position, speed);
	}

	public void Update()
	{
		if (_target >= 0f)
		{
			// Moves 20 units per second and clamps at -_target; the frame after arrival ends the
			// snap.
			float distance = transform.localPosition.x + _target;
			float x = transform.localPosition.x;
			if (distance > 0f)
			{
				x -= Time.deltaTime * 20f;
				if (x <= -_target)
				{
					x = -_target;
				}
			}
			else if (distance < 0f)
			{
				x += Time.deltaTime * 20f;
				if (x >= -_target)
				{
					x = -_target;
				}
			}
			else
			{
				_target = -100f;
				GameLogic.curentLocationNumber = (int)(-transform.localPosition.x / 5.12f);
			}
			transform.localPosition = new Vector3(x, transform.localPosition.y, 0f);
		}
		for (int i = 0; i < ((APvDZ_Platform.current == PLATFORM.android || APvDZ_Platform.current == PLATFORM.winStoreMetro) ? 3 : 4); i++)
		{
			// A dot is lit only within 0.512 of its page: at x = -5.12 dot 1 gets 1, while dot 0
			// gets 2 and falls to the tint.
			float value = Mathf.Max(1f - (i + transform.localPosition.x / 5.12f), 0f);
			if (Mathf.Abs(value - 1f) >= 0.1f)
			{
				value = 0f;
			}
			points[i].SetColor(value * Color.white + (1f - value) * new Color(0.6392157f, 0.70980394f, 0.7294118f));
		}
	}
}
