/*
 * Root of the interface. Init lays out every IF_Menu child and its elements, while Press, ClickEsc
 * and ScrollWheel route input only to the children of the active popup, or of the active menu when
 * no popup is open. The static Click delegate and menuID are shared with the buttons: buttons call
 * Click on release and may store a menu here, which Start and each level load activate.
 */
using UnityEngine;

public class IF_Interface : InputElementBase
{
	public static ClickDelegate Click;
	
	public static IF_MENU_ID menuID = IF_MENU_ID.ID_MAIN_MENU;
	
	public AudioClip[] clickSound;
	public AudioSource clickSource;
	
	public virtual void Init(Vector2 size)
	{
		foreach(Transform menus in transform)
		{
			IF_Menu menuElement = menus.GetComponent<IF_Menu>();
			if (menuElement != null)
			{
				menuElement.Init(size);
				
				foreach (Transform child in menus)
				{
					IF_ElementSized element = child.GetComponent<IF_ElementSized>();
					if (element != null)
					{
						// Each menu's top elements get a zero center, the full size and depth 0,
						// and pass layout on to their own children.
						element.Init(Vector2.zero, size, 0);
					}
				}
			}
		}
	}
	public virtual void ClickSound(int soundId)
	{
		// A negative id stops the current sound; otherwise it indexes clickSound.
		if (soundId >= 0)
		{
			clickSource.clip = clickSound[soundId];
			clickSource.Play();
		}
		else
		{
			clickSource.Stop();
		}
		
	}

	public virtual void Start()
	{
		IF_Menu.Activate(menuID);
	}

	public virtual void OnLevelWasLoaded(int value)
	{
		IF_Menu.Activate(menuID);
	}
	
	public override PRIORITY priority
	{
		get {return PRIORITY.INTERFACE;}
	}
	
	public override InputElementBase Press(Vector2 position)
	{
		IF_Menu menu = null;
		if (IF_Menu.activePopup != null) 
		{
			menu = IF_Menu.activePopup;
		}
		else if (IF_Menu.active != null) 
		{
			menu = IF_Menu.active;
		}
		else 
		{
			return null;
		}

		// The first child whose Press returns an element wins, and later children are not tried.
		foreach(Transform child in menu.transform)
		{
			InputElementBase element = child.GetComponent<IF_ElementSized>();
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
	
	public void ClickEsc()
	{
		IF_Menu menu = null;
		if (IF_Menu.activePopup != null) 
		{
			menu = IF_Menu.activePopup;
		}
		else if (IF_Menu.active != null) 
		{
			menu = IF_Menu.active;
		}
		else 
		{
			return;
		}
		
		foreach(Transform child in menu.transform)
		{
			IF_ElementSized element = child.GetComponent<IF_ElementSized>();
			if (element != null)
			{
				element.ClickEsc();
			}
		}
	}
	
	public void ScrollWheel(float scrollWheel)
	{
		IF_Menu menu = null;
		if (IF_Menu.activePopup != null) 
		{
			menu = IF_Menu.activePopup;
		}
		else if (IF_Menu.active != null) 
		{
			menu = IF_Menu.active;
		}
		else 
		{
			return;
		}
		
		foreach(Transform child in menu.transform)
		{
			IF_ElementSized element = child.GetComponent<IF_ElementSized>();
			if (element != null)
			{
				element.ScrollWheel(scrollWheel);
			}
		}
	}
}
