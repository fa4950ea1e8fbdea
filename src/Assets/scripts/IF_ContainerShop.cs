/*
 * Scrolls a vertical list of IF_ButtonShop rows by drag, fling, mouse wheel and a scrollbar at
 * pos, and keeps at most one row expanded. Update lays the rows out from offsetList each frame,
 * while Release and OnEnable scroll an opened row into view.
 */
using UnityEngine;

public class IF_ContainerShop : IF_Container
{
	public IF_ButtonShop[] list;

	public Transform pos;

	private IF_ElementSized _scroller;

	public float offsetList;

	private bool _isScrolling;

	private float _speed;

	private bool _wasMove;

	private IF_ButtonShop _opened;

	private Vector2 _oldPosition = Vector2.zero;

	/// <summary>
	/// Names the row to open on the next OnEnable; OnDisable sets it back to -1.
	/// </summary>
	public int clck = -1;

	public override void Init(Vector2 center, Vector2 size, int depth)
	{
		base.Init(center, size, depth);
		_scroller = pos.GetComponent<IF_ElementSized>();
	}

	public void AfterUpgrade()
	{
		for (int i = 0; i < list.Length; i++)
		{
			list[i].OnEnableM();
		}
	}

	public void Update()
	{
		_speed *= 0.95f;
		offsetList += _speed * Time.deltaTime;
		// This is the lower scroll bound: rows sit 0.98 apart, and the last one's 0.94 or the
		// opened row's full height is added. With ten rows and none open, min is -(8.82 + 0.94 -
		// 3.34) = -6.42, and the thumb moves 2.22 down across that range.
		float min = -(0.98f * (list.Length - 1) + (((_opened != null) && _opened.isSmall > 0.5) ? _opened.size.y : 0.94f) - 3.34f);
		offsetList = Mathf.Clamp(offsetList, min, 0f);
		pos.localPosition = -2.22f * offsetList / min * Vector3.up;
		float y = offsetList;
		for (int i = 0; i < list.Length; i++)
		{
			list[i].transform.localPosition = -Vector3.up * y;
			// Each row below an expanded one is pushed down by that row's extra height, weighted
			// by isSmall.
			y += 0.98f + list[i].isSmall * (list[i].size.y - list[i].smallSize);
		}
	}

	public override InputElementBase Press(Vector2 position)
	{
		_isScrolling = false;
		if (HitTest(position))
		{
			// Child controls get the press first; each child that has an InputElementBase is cast
			// to IF_ButtonShop.
			foreach (Transform child in transform)
			{
				InputElementBase element = child.GetComponent<InputElementBase>();
				if (element != null)
				{
					element = ((IF_ButtonShop)element).PressIn(position);
					if (element != null)
					{
						return element;
					}
				}
			}
			if (((InterfaceAPvDZ)InputManager.Interface).specHint[4].renderer.enabled)
			{
				return null;
			}
			_oldPosition = position;
			_wasMove = false;
			_speed = 0f;
			return this;
		}
		if (_scroller.HitTest(position) && !((InterfaceAPvDZ)InputManager.Interface).specHint[4].renderer.enabled)
		{
			_isScrolling = true;
			_speed = 0f;
			return this;
		}
		return null;
	}

	public override bool Move(Vector2 position)
	{
		if (CanProcess())
		{
			if (_isScrolling)
			{
				float delta = -_scroller.GetCenter().y - position.y;
				float min = -(0.98f * (list.Length - 1) + (((_opened != null) && _opened.isSmall > 0.5) ? _opened.size.y : 0.94f) - 3.34f);
				// Dragging the thumb inverts the mapping used in Update, so thumb position maps
				// linearly to offsetList.
				offsetList = min / 2.22f * delta;
				return true;
			}
			if (_wasMove || Mathf.Abs((_oldPosition - position).y) > 0.05f)
			{
				offsetList += _oldPosition.y - position.y;
				_oldPosition = position;
				_wasMove = true;
			}
			return true;
		}
		return false;
	}

	public override void Release(Vector2 position, Vector2 speed)
	{
		if (_isScrolling)
		{
			base.Release(position, speed);
			return;
		}
		if (!_wasMove)
		{
			IF_ButtonShop button = (IF_ButtonShop)base.Press(_oldPosition);
			if (button != null)
			{
				button.Release(_oldPosition, Vector2.zero);
				// A tap closes any other expanded row, then lays out the list and shifts
				// offsetList so the new row's top comes down to 0 or its bottom comes up to -3.34.
				if (_opened != null && _opened != button && _opened.isSmall > 0.5)
				{
					_opened.Click();
				}
				if (button.isSmall > 0.5)
				{
					_opened = button;
					Update();
					if (_opened.transform.position.y > 0f)
					{
						offsetList += _opened.transform.position.y;
					}
					else if (_opened.transform.position.y - _opened.size.y + 3.34f < 0f)
					{
						offsetList += _opened.transform.position.y - _opened.size.y + 3.34f;
					}
				}
				else
				{
					_opened = null;
				}
			}
		}
		else
		{
			// After a drag, the release speed becomes the fling speed, which Update decays by 0.95
			// each frame.
			_speed = 0f - speed.y;
		}
		base.Release(position, speed);
	}

	public void OnEnable()
	{
		offsetList = 0f;
		_opened = null;
		for (int i = 0; i < list.Length; i++)
		{
			IF_ButtonShop button = list[i];
			button.OnEnableM();
			if (i == clck)
			{
				_opened = button;
				_opened.Click();
				Update();
				if (_opened.transform.position.y > 0f)
				{
					offsetList += _opened.transform.position.y;
				}
				else if (_opened.transform.position.y - _opened.size.y + 3.34f < 0f)
				{
					offsetList += _opened.transform.position.y - _opened.size.y + 3.34f;
				}
			}
		}
		_speed = 0f;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		clck = -1;
	}

	public override void ScrollWheel(float scrollWheel)
	{
		_speed += scrollWheel * 5f;
	}
}
