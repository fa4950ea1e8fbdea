/*
 * Drives one expandable shop row: it fills its texts from ShopDesc by index, sets locked, sold-out
 * and arrow frames from Upgrade and progress queries, and switches between a collapsed band of
 * height smallSize and its full height. Init fills the row once and collapses it, OnEnableM
 * refreshes the same states later, and Click toggles the size through SetSize and SetRectUV.
 * HitTest and Press limit input to the visible band of open rows, and PressIn lets a row's
 * children take a press first.
 */
using UnityEngine;

public class IF_ButtonShop : IF_ButtonColor3x3
{
    /// <summary>
    /// Maps rows 0 to 6 to UPGRADE_ENTITY values; rows 2 and 5 swap entities, and the others map to
    /// themselves.
    /// </summary>
    public static int[] ue_list = { 0, 1, 5, 3, 4, 2, 6 };

	public Rect inactiveRect;

	public Rect disabledRect;

	public IF_ImageMulti1x1 icon;

	public IF_Text caption;

	public IF_Text description;

	public IF_Text descriptionFull;

	public IF_Text price;

	public IF_ImageMulti1x1 arrow;

	public IF_ImageMulti1x1 locked;

	public IF_ButtonColor3x1 button;

	public IF_Text buttonText;

	public IF_ImageMulti1x1 soldOut;

	/// <summary>
	/// Click sets this to 1 while expanded and 0 while collapsed; IF_ContainerShop uses it to
	/// weight each row's extra height.
	/// </summary>
	public float isSmall;

	public float smallSize = 94f;

	/// <summary>
	/// Below 7 the row is an upgrade row, from 7 to 25 it reads ShopDesc entry index + 7, and from
	/// 26 up it reads entry index.
	/// </summary>
	public int index = -1;

	private bool _isSmall = true;

	public override void Init(Vector2 center, Vector2 size, int depth)
	{
		if (index < 7)
		{
			// Each upgrade row owns two ShopDesc entries: index*2, and index*2 + 1 once its value
			// is positive, so row 3 at value 1 reads entry 7.
			int descIndex = index * 2;
			int entity = ue_list[index];
			int value = Upgrade.GetValue((UPGRADE_ENTITY)entity);
			// A negative value shows locked frame 0 and a value above 1 shows sold out; the icon
			// frame follows any non-negative value.
			if (value >= 0)
			{
				icon.index = value;
			}
			if (value > 0)
			{
				descIndex++;
				if (value > 1)
				{
					soldOut.index = 1;
					arrow.index = 2;
				}
			}
			else if (value < 0)
			{
				locked.index = 0;
				arrow.index = 2;
			}
			price.text = ShopDesc.list[descIndex].price;
			string[] lines = ShopDesc.list[descIndex].description[(int)Localization_APvDZ.language].Split('\n');
			caption.text = lines[0];
			description.text = lines[1];
			string fullText = lines[2];
			for (int i = 3; i < lines.Length; i++)
			{
				fullText = fullText + "\n" + lines[i];
			}
			descriptionFull.text = fullText;
			// Removes 32 for each line below six, so three lines take off 96 and seven lines add
			// 32.
			this.size.y -= 32 * (4 - lines.Length + 2);
			stretchSize.y -= 32 * (4 - lines.Length + 2);
		}
		else if (index < 26)
		{
			price.text = ShopDesc.list[index + 7].price;
			string[] lines = ShopDesc.list[index + 7].description[(int)Localization_APvDZ.language].Split('\n');
			caption.text = lines[0];
			description.text = lines[1];
			if (descriptionFull != null)
			{
				string fullText = lines[2];
				for (int i = 3; i < lines.Length; i++)
				{
					fullText = fullText + "\n" + lines[i];
				}
				descriptionFull.text = fullText;
			}
			this.size.y -= 32 * (4 - lines.Length + 2);
			stretchSize.y -= 32 * (4 - lines.Length + 2);
			if (index < 13)
			{
				// Rows 7 and 8 check spec 2, rows 9 and 10 spec 1, and rows 11 and 12 spec 0; the
				// row shows frame 1 when the spec is non-negative and frame 0 otherwise. Row 13
				// needs all three specs.
				locked.SetIndex((Upgrade.GetSpec(2 - (index - 7) / 2) >= 0) ? 1 : 0);
			}
			else if (index == 13)
			{
				locked.SetIndex((Upgrade.GetSpec(0) >= 0 && Upgrade.GetSpec(1) >= 0 && Upgrade.GetSpec(2) >= 0) ? 1 : 0);
			}
		}
		else
		{
			price.text = ShopDesc.list[index].price;
			string[] lines = ShopDesc.list[index].description[(int)Localization_APvDZ.language].Split('\n');
			caption.text = lines[0];
			description.text = lines[1];
			if (descriptionFull != null)
			{
				string fullText = lines[2];
				for (int i = 3; i < lines.Length; i++)
				{
					fullText = fullText + "\n" + lines[i];
				}
				descriptionFull.text = fullText;
			}
			this.size.y -= 32 * (4 - lines.Length + 2);
			stretchSize.y -= 32 * (4 - lines.Length + 2);
			// Row 26 unlocks once level (0, 2) has points, and it is sold out when all seven
			// upgrade values reach 2.
			if (index == 26)
			{
				if (APvDZ_Progress.GetLevelPoints(0, 2) <= 0)
				{
					locked.SetIndex(0);
				}
				else
				{
					locked.SetIndex(1);
					bool upgradeLeft = false;
					for (int i = 0; i < 7; i++)
					{
						if (Upgrade.GetValue((UPGRADE_ENTITY)i) < 2)
						{
							upgradeLeft = true;
							break;
						}
					}
					if (!upgradeLeft)
					{
						soldOut.index = 1;
						arrow.index = 2;
					}
				}
			}
		}
		base.Init(center, size, depth);
		smallSize *= IF_ElementSized.MAGIC_NUMBER;
		if (descriptionFull != null)
		{
			descriptionFull.renderer.enabled = false;
		}
		// Every row starts collapsed; rows outside 14 to 25 also disable their button and hide its
		// text until expanded.
		SetSize(smallSize);
		if (index < 14 || index > 25)
		{
			button.SetDisable(true);
			buttonText.renderer.enabled = false;
		}
		SetRectUV(inactiveRect);
	}

	private void SetRectUV(Rect rect)
	{
		Rect part0 = rect;
		// Corners 0, 4, 8 and 12 take the parts of rect outside the centre region, given as
		// fractions: center.x 0.5 with centerSize.x 0.2 gives each side 0.4 of rect.width, and the
		// right corner ends at xMax.
		part0.width *= center.x - centerSize.x * 0.5f;
		part0.height *= center.y - centerSize.y * 0.5f;
		Set1x1MeshPartUV(part0, 0);
		Rect part4 = rect;
		part4.width *= 1f - (center.x + centerSize.x * 0.5f);
		part4.x = rect.xMax - part4.width;
		part4.height *= center.y - centerSize.y * 0.5f;
		Set1x1MeshPartUV(part4, 4);
		Rect part8 = rect;
		part8.width *= center.x - centerSize.x * 0.5f;
		part8.height *= 1f - (center.y + centerSize.y * 0.5f);
		part8.y = rect.yMax - part8.height;
		Set1x1MeshPartUV(part8, 8);
		Rect part12 = rect;
		part12.width *= 1f - (center.x + centerSize.x * 0.5f);
		part12.x = rect.xMax - part12.width;
		part12.height *= 1f - (center.y + centerSize.y * 0.5f);
		part12.y = rect.yMax - part12.height;
		Set1x1MeshPartUV(part12, 12);
		AssignMesh();
	}

	public void OnEnableM()
	{
        if (smallSize > 1f)
        {
            return;
        }
		// Row 0 is forced open while specHint[4] shows, and any other row is forced closed; this
		// goes through Click so size, UVs and arrow stay in step.
		if (index == 0 && ((InterfaceAPvDZ)InputManager.Interface).specHint[4].renderer.enabled)
		{
            if (_isSmall)
            {
                Click();
            }
        }
		else if (!_isSmall)
		{
			Click();
		}
		SetRectUV(inactiveRect);
		if (index < 7)
		{
			int descIndex = index * 2;
			int entity = ue_list[index];
			// The frames are reset first so no earlier state lingers; a locked or sold-out row
			// switches to disabledRect.
			soldOut.SetIndex(0);
			arrow.SetIndex(0);
			locked.SetIndex(1);
			int value = Upgrade.GetValue((UPGRADE_ENTITY)entity);
			if (value >= 0)
			{
				icon.SetIndex(value);
			}
			if (value > 0)
			{
				descIndex++;
				if (value > 1)
				{
					soldOut.SetIndex(1);
					arrow.SetIndex(2);
					SetRectUV(disabledRect);
				}
			}
			else if (value < 0)
			{
				locked.SetIndex(0);
				arrow.SetIndex(2);
				SetRectUV(disabledRect);
			}
			price.SetText(ShopDesc.list[descIndex].price);
			string[] lines = ShopDesc.list[descIndex].description[(int)Localization_APvDZ.language].Split('\n');
			caption.SetText(lines[0]);
			description.SetText(lines[1]);
			string fullText = lines[2];
			for (int i = 3; i < lines.Length; i++)
			{
				fullText = fullText + "\n" + lines[i];
			}
			if (descriptionFull != null)
			{
				descriptionFull.SetText(fullText);
			}
		}
		else if (index < 13)
		{
			if (Upgrade.GetSpec(2 - (index - 7) / 2) < 0)
			{
				locked.SetIndex(0);
				SetRectUV(disabledRect);
				arrow.SetIndex(2);
			}
			else
			{
				locked.SetIndex(1);
				arrow.SetIndex(0);
			}
		}
		else if (index == 13)
		{
			if (Upgrade.GetSpec(0) < 0 || Upgrade.GetSpec(1) < 0 || Upgrade.GetSpec(2) < 0)
			{
				locked.SetIndex(0);
				SetRectUV(disabledRect);
				arrow.SetIndex(2);
			}
			else
			{
				locked.SetIndex(1);
				arrow.SetIndex(0);
			}
		}
		else if (index == 26)
		{
			if (APvDZ_Progress.GetLevelPoints(0, 2) <= 0)
			{
				locked.SetIndex(0);
				SetRectUV(disabledRect);
				arrow.SetIndex(2);
			}
			else
			{
				locked.SetIndex(1);
				bool upgradeLeft = false;
				for (int i = 0; i < 7; i++)
				{
					if (Upgrade.GetValue((UPGRADE_ENTITY)i) < 2)
					{
						upgradeLeft = true;
						break;
					}
				}
				if (!upgradeLeft)
				{
					soldOut.SetIndex(1);
					arrow.SetIndex(2);
					SetRectUV(disabledRect);
				}
				else
				{
					soldOut.SetIndex(0);
					arrow.SetIndex(0);
				}
			}
		}
		else if (index == 27)
		{
			if (Upgrade.IsAddDamage())
			{
				soldOut.SetIndex(1);
				arrow.SetIndex(2);
				SetRectUV(disabledRect);
			}
			else
			{
				soldOut.SetIndex(0);
				arrow.SetIndex(0);
			}
		}
		else if (index > 13 && index <= 18)
		{
			// Rows 14 to 18 only refresh their price here.
			price.SetText(ShopDesc.list[index + 7].price);
		}
	}

	private void SetSize(float value)
	{
		// Shifts vertices 8 to 15 so that vertex 8 ends value below vertex 1: with them at 0 and
		// -3, SetSize(1) adds 2 and leaves vertex 8 at -1.
		float height = _vertices[1].y - _vertices[8].y;
		_vertices[8].y += height - value;
		_vertices[9].y += height - value;
		_vertices[10].y += height - value;
		_vertices[11].y += height - value;
		_vertices[12].y += height - value;
		_vertices[13].y += height - value;
		_vertices[14].y += height - value;
		_vertices[15].y += height - value;
		AssignMesh();
	}

	public override void Click()
	{
		// Rows 14 to 25 never toggle and skip base.Click.
		if (index > 13 && index < 26)
		{
			return;
		}
		if (_isSmall)
		{
			_isSmall = false;
			button.SetDisable(false);
			buttonText.renderer.enabled = true;
			if (descriptionFull != null)
			{
				descriptionFull.renderer.enabled = true;
			}
			arrow.SetIndex(1);
			SetSize(size.y);
			isSmall = 1f;
			SetRectUV(rect);
		}
		else
		{
			_isSmall = true;
			button.SetDisable(true);
			buttonText.renderer.enabled = false;
			if (descriptionFull != null)
			{
				descriptionFull.renderer.enabled = false;
			}
			arrow.SetIndex(0);
			SetSize(smallSize);
			isSmall = 0f;
			SetRectUV(inactiveRect);
		}
		base.Click();
	}

	public override bool HitTest(Vector2 position)
	{
		// Accepts a box size.x wide; a collapsed row keeps only the top smallSize of its height,
		// with offset.y between -size.y/2 and smallSize - size.y/2.
		Vector2 offset = new Vector2(transform.position.x + _center.x, transform.position.y - _center.y);
		offset -= position;
		if (offset.x < size.x * 0.5f && offset.x > -size.x * 0.5f)
		{
			if (offset.y < size.y * 0.5f - ((!_isSmall) ? 0f : (size.y - smallSize)))
			{
				if (offset.y > -size.y * 0.5f)
				{
					return true;
				}
			}
		}
		return false;
	}

	public override InputElementBase Press(Vector2 position)
	{
		// Only unlocked, unsold rows respond, and none respond while specHint[4] shows.
		if (locked.index != 0)
		{
			if (soldOut == null || soldOut.index != 1)
			{
				if (!((InterfaceAPvDZ)InputManager.Interface).specHint[4].renderer.enabled)
				{
					return base.Press(position);
				}
			}
		}
		return null;
	}

	public InputElementBase PressIn(Vector2 position)
	{
		// Returns the first child that takes the press, so IF_ContainerShop reaches a row's
		// controls before it scrolls.
		foreach (Transform child in transform)
		{
			InputElementBase element = child.GetComponent<InputElementBase>();
			if (element != null)
			{
				element = element.Press(position);
				if (element != null)
				{
					return element;
				}
			}
		}
		return null;
	}
}
