/*
 * Tappable 3x1 image with the same press, tint, disable and release logic as IF_ButtonColor1x1,
 * but without escape handling; releasing over it calls IF_Interface.Click and then activates or
 * stores menuID.
 */
using UnityEngine;

public class IF_ButtonColor3x1 : IF_Image3x1
{
	public IF_ACTION action = IF_ACTION.NONE;
	public IF_MENU_ID menuID = IF_MENU_ID.ID_MAX_COUNT;
	public int value;
	public bool popup = false;
	
	private bool _disabled = false;
	private bool _over = false;
	
	public Color colorOver = Color.red;
	public Color colorDisabled = Color.grey;
	
	public override InputElementBase Press(Vector2 position)
	{
		InputElementBase element = base.Press(position);
		if (!_disabled && element == null && HitTest(position))
		{
			element = this;
			
			_over = true;
			SetColor(colorOver);
		}
		
		return element;
	}
	
	public override bool Move(Vector2 position)
	{
		if (base.Move(position))
		{
			if ((HitTest(position) ^ _over))
			{
				_over = !_over;
				SetColor(_over ? colorOver : color);
			}
			
			return true;
		}
		
		return false;
	}
	
	public override void Release(Vector2 position, Vector2 speed)
	{
		if (!enabled || !gameObject.active)
		{
			base.Release(position, speed);
			return;
		}
		
		if (_over)
		{
			_over = false;
			// && binds tighter than ||, so a true result or no delegate activates menuID with
			// popup; a false result falls through to storing menuID.
			if (IF_Interface.Click != null && IF_Interface.Click(action, value) || IF_Interface.Click == null)
			{
				IF_Menu.Activate(menuID, popup);
			}
			else if (menuID != IF_MENU_ID.ID_MAX_COUNT)
			{
				IF_Interface.menuID = menuID;
			}					
				
			if (!_disabled)
			{
				SetColor(color);
			}
		}
		
		base.Release(position, speed);
	}
	
	public void SetDisable(bool value)
	{
		// Recolors only when the disabled state actually changes.
		if (value ^ _disabled)
		{
			_disabled = value;
			SetColor(_disabled ? colorDisabled : color);
		}
	}
	
	public override void OnDisable()
	{
		// Reapplies the base or disabled color, dropping any colorOver tint left from a press.
		if (!_disabled)
		{
			SetColor(color);
		}
		else
		{
			SetColor(colorDisabled);
		}
	}
}
