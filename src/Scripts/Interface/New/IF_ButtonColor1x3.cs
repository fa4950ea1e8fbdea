/*
 * Tappable 1x3 image tinted colorOver while pressed under the pointer; unlike IF_ButtonColor1x1 it
 * has no disabled state and no popup, and it activates menuID before calling IF_Interface.Click,
 * ignoring its result.
 */
using UnityEngine;

public class IF_ButtonColor1x3 : IF_Image1x3
{
	public IF_ACTION action = IF_ACTION.NONE;
	public IF_MENU_ID menuID = IF_MENU_ID.ID_MAX_COUNT;
	public int value;
	
	private bool _over = false;
	
	public Color colorOver = Color.red;
	public Color colorDisabled = Color.grey;
	
	public override InputElementBase Press(Vector2 position)
	{
		InputElementBase element = base.Press(position);
		if (element == null && HitTest(position))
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
		if (_over)
		{
			_over = false;
			SetColor(color);
			IF_Menu.Activate(menuID);
			if (IF_Interface.Click != null)
			{
				IF_Interface.Click(action, value);
			}
		}


			
		// Restores color on every release, also when the pointer had left the button.
		SetColor(color);
		
		base.Release(position, speed);
	}

}
