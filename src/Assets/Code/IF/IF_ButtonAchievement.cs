/*
 * Drives one collapsible achievement row. Init fills the icon, caption, description and progress
 * fill from the achievement data, then collapses the row. Click toggles the row: it resizes the
 * mesh with SetSize, swaps corner UVs with SetRectUV, and shows the share buttons through
 * SetupIcons. The private _isSmall is true while the row is collapsed, while the public isSmall
 * float is 1 when expanded and 0 when collapsed. OnEnable refreshes progress and text, and HitTest
 * shrinks the clickable area while collapsed.
 */
using System;
using UnityEngine;

public class IF_ButtonAchievement : IF_ButtonColor3x3
{
	public Rect inactiveRect;
	public IF_Circle progress;
	public IF_ImageMulti1x1 icon;
	public IF_Text caption;
	public IF_Text description;
	public IF_ButtonColor1x1 fButton;
	public IF_ButtonColor1x1 tButton;
	public IF_ImageMulti1x1 fCheck;
	public IF_ImageMulti1x1 tCheck;
	public IF_ImageMulti1x1 arrow;
	public float isSmall;
	public float smallSize = 84.0f;
	public int index = -1;
	
	private bool _isSmall = true;
	
	public override void Init( Vector2 center, Vector2 size, int depth )
	{
		base.Init( center, size, depth );
		smallSize *= IF_ElementSized.MAGIC_NUMBER;
		description.renderer.enabled = false;
		// With no social link the share buttons are destroyed, so every later access to them sits
		// behind the same check.
		if (APvDZ_Platform.social_link == String.Empty)
		{
			Destroy(fButton.gameObject);
			Destroy(tButton.gameObject);
		}
		else
		{
			fButton.SetDisable(true);
			fButton.value = index;
			fButton.renderer.enabled = false;
			fCheck.renderer.enabled = false;
			tButton.SetDisable(true);
			tButton.value = index;
			tButton.renderer.enabled = false;
			tCheck.renderer.enabled = false;
		}
		
		SetSize(smallSize);
		icon.SetIndex( AchievementDesc.list[index].iconIndex );
		
		string[] lines = AchievementDesc.list[index].description[(int)Localization_APvDZ.language].Split('\n');
		caption.SetText(lines[0]);
		SetColor(colorDisabled);
		// Progress is a percentage, so 100 becomes a fill of 1.0; anything below that tints the
		// icon grey.
		float t = 0.01f * APvDZ_Progress.GetAchievementProgress(index);
		progress.SetFill(t);
		if (t < 1.0f) icon.SetColor(new Color(0.6f, 0.592f, 0.608f));
		if (t >= 1.0f && lines.Length > 3)
			description.SetText(lines[3] + "\n" + lines[4]);
		else
			description.SetText(lines[1] + "\n" + lines[2]);

		SetRectUV(inactiveRect);
		
	}
	
	/// <summary>
	/// Splits rect into four corner pieces sized by the margins outside the center region (center ±
	/// centerSize/2), anchoring the right and lower pieces to the rect's far edges. For example,
	/// center.x 0.5 and centerSize.x 0.2 give both side widths 0.4 of rect.width.
	/// </summary>
	private void SetRectUV( Rect rect )
	{
		Rect rectLU = rect;
		rectLU.width *= (center.x - centerSize.x * 0.5f);
		rectLU.height *= (center.y - centerSize.y * 0.5f);
		Set1x1MeshPartUV(rectLU, 0);
		Rect rectRU = rect;
		rectRU.width *= (1.0f - (center.x + centerSize.x * 0.5f));
		rectRU.x = rect.xMax - rectRU.width;
		rectRU.height *= (center.y - centerSize.y * 0.5f);
		Set1x1MeshPartUV(rectRU, 4);
		Rect rectLD = rect;
		rectLD.width *= (center.x - centerSize.x * 0.5f);
		rectLD.height *= (1.0f - (center.y + centerSize.y * 0.5f));
		rectLD.y = rect.yMax - rectLD.height;
		Set1x1MeshPartUV(rectLD, 8);
		Rect rectRD = rect;
		rectRD.width *= (1.0f - (center.x + centerSize.x * 0.5f));
		rectRD.x = rect.xMax - rectRD.width;
		rectRD.height *= (1.0f - (center.y + centerSize.y * 0.5f));
		rectRD.y = rect.yMax - rectRD.height;
		Set1x1MeshPartUV(rectRD, 12);
		AssignMesh();
	}
	
	public void SetupIcons()
	{
		// Share buttons appear only when the row is expanded, the achievement is at 100 percent
		// and a social link exists. A network already posted to shows its check and stays
		// disabled; otherwise its button is disabled while that network's posting flag is set.
		if (!_isSmall && APvDZ_Progress.GetAchievementProgress(index) >= 100.0f && APvDZ_Platform.social_link != String.Empty)
		{
			fButton.renderer.enabled = true;
			if (APvDZ_Progress.WasPostedFacebook((ACHIEVEMENT)index))
			{
				fButton.SetDisable(true);
				fCheck.renderer.enabled = true;
			}
			else
			{
				fButton.SetDisable(InterfaceLogicMainMenu.fPosting);
			}
			tButton.renderer.enabled = true;
			if (APvDZ_Progress.WasPostedTwitter((ACHIEVEMENT)index))
			{
				tButton.SetDisable(true);
				tCheck.renderer.enabled = true;
			}
			else
			{
				tButton.SetDisable(InterfaceLogicMainMenu.tPosting);
			}
		}
	}
	
	public void OnEnable()
	{
		if (index < 0)
			return;
		float t = 0.01f * APvDZ_Progress.GetAchievementProgress(index);
		progress.SetFill(t);
		if (t < 1.0f) icon.SetColor(new Color(0.6f, 0.592f, 0.608f));
		else icon.SetColor(Color.white);
		string[] lines = AchievementDesc.list[index].description[(int)Localization_APvDZ.language].Split('\n');
		if (t >= 1.0f && lines.Length > 3)
			description.SetText(lines[3] + "\n" + lines[4]);
		else
			description.SetText(lines[1] + "\n" + lines[2]);
		SetupIcons();
	}
	
	/// <summary>
	/// Moves vertices 8-15 by one shared amount so vertex 8 ends up value below vertex 1, keeping
	/// their spacing; e.g. v1.y 0, v8.y -3 and value 1 shift all eight by +2.
	/// </summary>
	private void SetSize( float value )
	{
		float dif = _vertices[1].y - _vertices[8].y;
		_vertices[8].y += dif - value;
		_vertices[9].y += dif - value;
		_vertices[10].y += dif - value;
		_vertices[11].y += dif - value;
		_vertices[12].y += dif - value;
		_vertices[13].y += dif - value;
		_vertices[14].y += dif - value;
		_vertices[15].y += dif - value;
		AssignMesh();
	}
	
	public override void Click()
	{
		if( _isSmall )
		{
			// Cleared before SetupIcons, which only acts on an expanded row.
			_isSmall = false;
			description.renderer.enabled = true;
			SetupIcons();
			arrow.SetIndex( 1 );
			SetSize(size.y);
			isSmall = 1.0f;
			SetRectUV( rect );
		}
		else
		{
			_isSmall = true;
			description.renderer.enabled = false;
			if (APvDZ_Platform.social_link != String.Empty)
			{
				fButton.SetDisable(true);
				fButton.renderer.enabled = false;
				fCheck.renderer.enabled = false;
				tButton.SetDisable(true);
				tButton.renderer.enabled = false;
				tCheck.renderer.enabled = false;
			}
			arrow.SetIndex( 0 );
			SetSize(smallSize);
			isSmall = 0.0f;
			SetRectUV( inactiveRect );
		}
		base.Click();
	}
	
	public override bool HitTest( Vector2 position )
	{
		// test is the offset from the button's center to the pointer; while collapsed, the upper
		// bound on test.y drops by size.y - smallSize, so only the smallSize band still hits.
		Vector2 test = new Vector2(transform.position.x + _center.x, transform.position.y - _center.y) - position;
		return test.x < size.x * 0.5f && test.x > -size.x * 0.5f && 
			   test.y < size.y * 0.5f - (_isSmall ? (size.y - smallSize) : 0.0f) && test.y > -size.y * 0.5f;
	}
	
	public InputElementBase PressIn( Vector2 position )
	{
		foreach( Transform child in transform )
		{
			InputElementBase element = child.GetComponent<InputElementBase>();
			if( element != null )
			{
				element = element.Press( position );
				if( element != null ) return element;
			}
		}
		return null;
	}
}
