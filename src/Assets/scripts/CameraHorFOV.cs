/*
 * Sets a field of view that does not depend on orientation and runs the donate screen between
 * levels. Awake schedules two timed calls: Load after 21 seconds, for locations up to 2 only, and
 * SkipActive after 10 seconds. It also subscribes _Click and raises the target frame rate to 120.
 * OnDestroy restores the frame rate and removes the handler. Load sends locations up to 2 to their
 * back level and later ones to the main menu.
 */
using UnityEngine;

public class CameraHorFOV : MonoBehaviour
{
	public bool noFOV;
	
	void Awake()
	{
		if (!noFOV)
		{
			// The ratio is inverted when above 1, so portrait and landscape get the same angle. At
			// 1280x720 it is 0.5625, giving 2*atan(0.7116), about 70.9 degrees.
			float h = 1.0f * Screen.height / Screen.width;
			if (h > 1.0f)
				h = 1.0f / h;
			
			float alpha = 2 * Mathf.Atan(1.265f * h);				// general, for all
			camera.fieldOfView = alpha * Mathf.Rad2Deg;
		}
		
		if (GameLogic.curentLocationNumber <= 2)
		{
			Invoke("Load", 21.0f);
			(InputManager.Interface as InterfaceAPvDZ).donateButton.position = -10.0f * Vector3.right;
		}
		else
		{
			(InputManager.Interface as InterfaceAPvDZ).donateButton.position = (APvDZ_Platform.current == PLATFORM.ANDROID_GOOGLE_PLAY || APvDZ_Platform.current == PLATFORM.ANDROID_AMAZON || APvDZ_Platform.current == PLATFORM.ANDROID_SAMSUNG ? -10.0f * Vector3.right : Vector3.zero);
		}
		Invoke("SkipActive", 10.0f);
		IF_Interface.Click += _Click;
		
		// The previous rate is kept so OnDestroy can put it back.
		_frameRate = Application.targetFrameRate;
		Application.targetFrameRate = 120;
	}

	private int _frameRate;

	public void OnDestroy()
	{
		IF_Interface.Click -= _Click;
		Application.targetFrameRate = _frameRate;
	}
	
	/// <summary>
	/// The menu ID is set to NO first and changed to HOME only when the main menu is loaded.
	/// </summary>
	private void Load()
	{
		Debug.Log("Load");
		
		IF_Menu.Activate(IF_MENU_ID.BLOCK);
		IF_Interface.menuID = IF_MENU_ID.NO;
		
		string name;
		if (GameLogic.curentLocationNumber <= 2)
			name = "02_back_" + GameLogic.curentLocationNumber.ToString();
		else
		{
			IF_Interface.menuID = IF_MENU_ID.HOME;
			name = "01_menu";
		}
		Debug.Log("Load " + name);
		Application.LoadLevelAsync(name);
	}
	
	public void Start()
	{
		if (GameLogic.curentLocationNumber <= 2)
			IF_Menu.Activate(IF_MENU_ID.DONATE);
		else
			IF_Menu.DeactivateAll();
	}
	
	private bool _Click(IF_ACTION action, int value)
	{
		InputManager.Interface.ClickSound(0);
		
		switch (action)
		{
			case IF_ACTION.DONATE_SKIP:
				// This stops both the pending Load and SkipActive, so the level is loaded only
				// once.
				CancelInvoke();
				Load();
				break;
			case IF_ACTION.BUY_COIN:
				ShopLogic.BuyCoin(value);
				break;
			case IF_ACTION.DONATE_BACK:
				FlurryBinding.LogEvent("No_Donate");
				IF_Menu.Activate(IF_MENU_ID.DONATE);
				break;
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
		}
		
		return true;
	}
	
	public void SkipActive()
	{
		IF_Menu.Activate(IF_MENU_ID.DONATE);
	}
}
