/*
 * Routes in-game button clicks. Start hooks _Click onto IF_Interface.Click and OnDestroy unhooks
 * it, so the handler lives only as long as this component. _Click plays a click sound, then
 * switches on the action. It can pause or resume, show end screens and achievement popups, spend
 * special charges or offer more, buy through ShopLogic, and load the next scene behind the loading
 * menu. Each handled action returns false, and an action with no case here returns true.
 */
using UnityEngine;

public class InterfaceLogicInGame : MonoBehaviour
{
	public static int winCount = 0;		// wins counted since IF_Menu last reset it

	public void Start()
	{
		IF_Interface.Click += _Click;
	}
	public void OnDestroy()
	{
		IF_Interface.Click -= _Click;
	}

	bool _Click(IF_ACTION action, int value)
	{
		InputManager.Interface.ClickSound(0);
		switch (action)
		{
		case IF_ACTION.STOP: // pause
			if (GameLogic.isEnd)
			{
				return false;
			}
			GameLogic.Pause();
			IF_Menu.Activate(IF_MENU_ID.MENU_PAUSE);
			return false;

		case IF_ACTION.START:
			if (GameLogic.isEnd)
			{
				if (value == (int)IF_MENU_ID.MENU_START_WIN || value == (int)IF_MENU_ID.MENU_START_LOSSE || value == (int)IF_MENU_ID.MENU_START_WIN_SECRET)
				{
					// the end screen named by the value
					IF_Menu.Activate((IF_MENU_ID)value);
					// Both win screens, plain and secret, count toward winCount; the loss screen
					// does not.
					if (value != (int)IF_MENU_ID.MENU_START_LOSSE)
					{
						winCount++;
					}
				}
				else
				{
					// an achievement popup closed: the next one or the end screen
					((InterfaceAPvDZ)InputManager.Interface).ShowGotAchievement();
				}
				return false;
			}
			// resume
			((InterfaceAPvDZ)InputManager.Interface).CloseHint();
			GameLogic.UnPause();
			IF_Menu.Activate(IF_MENU_ID.MENU_INTERFACE);
			return false;

		case IF_ACTION.SPEC_BUTTON: // value: special id
			if (GameLogic.isEnd || GameLogic.isStartingLevel)
			{
				return false;
			}
			// UseSpec returning false means no charge was spent, so the game is paused on the
			// more-charges menu instead.
			if (Upgrade.UseSpec(value))
			{
				switch ((SPEC_TYPE)value)
				{
				case SPEC_TYPE.ARMAGEDDON:
					GameLogic.Annihilation();
					break;
				case SPEC_TYPE.STREAM:
					Enemies.Untouchable();
					BaseEnemy.FreezeAll();
					break;
				case SPEC_TYPE.FERTILIZER:
					Fertilizer.RestoreHealth();
					break;
				}
			}
			else
			{
				// no charges: offer more
				FlurryBinding.LogEvent("More_charges_" + value.ToString());
				GameLogic.Pause();
				IF_Menu.Activate(IF_MENU_ID.INGAME_CONTINUE);
			}
			return false;

		case IF_ACTION.EARTHQUAKE_BUTTON:
			GameLogic.Earthquake();
			return false;

		case IF_ACTION.BUY_CONSUMABLE:
			ShopLogic.BuySpec(value, false);
			return false;

		case IF_ACTION.CONTINUE_IN_GAME:
			if (value > 0)
			{
				// back to the "more charges" menu, still paused
				IF_Menu.Activate(IF_MENU_ID.INGAME_CONTINUE);
				return false;
			}
			GameLogic.UnPause();
			IF_Menu.Activate(IF_MENU_ID.MENU_INTERFACE);
			return false;

		case IF_ACTION.NOT_ENOUGH_BUY:
			ShopLogic.BuyCoin(value);
			return false;

		case IF_ACTION.CLOSE_NOT_ENOUGH_BUTTON:
			ShopLogic.CloseNotEnough();
			// value holds the action to go back to, which ChangeBack sets to CONTINUE_IN_GAME in
			// game. Dispatching it again with value 1 reopens the more-charges menu, still paused,
			// instead of resuming.
			return _Click((IF_ACTION)value, 1);

		case IF_ACTION.PLAY_LEVEL_BUTTON: // value < 0: the level GameLogic points at (the next one after a win), else location*15 + level
			if (value >= 0)
			{
				// For example, value 32 gives location 2, level 2.
				GameLogic.curentLocationNumber = value/15;
				GameLogic.curentLevelNumber = value%15;
			}
			// In the lite build, before unlocking, only levels 0 to 6 of the first location play;
			// any other level sends the player to the upgrade menu.
			if (APvDZ_Platform.isLite && !Upgrade.WasUnlocked() && (GameLogic.curentLocationNumber > 0 || GameLogic.curentLevelNumber >= 7))
			{
				// end of the trial
				FlurryBinding.LogEvent("In_Upgrade_from_game", true);
				IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
				IF_Interface.menuID = IF_MENU_ID.MAIN_UPGRADE;
				Application.LoadLevelAsync("01_menu");
				return false;
			}
			// A negative value replays the current level by reloading its location's background
			// scene directly, unless the level was just won. After a win, the level GameLogic
			// points at goes through the briefing, or through the intro for location 0 level 0. A
			// value of zero or more always takes that briefing or intro path.
			bool restart = value < 0 && !(GameLogic.isEnd && !GameLogic.isLose);
			IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
			IF_Interface.menuID = IF_MENU_ID.NONE;
			if (restart)
			{
				Application.LoadLevelAsync("02_back_" + GameLogic.curentLocationNumber.ToString());
			}
			else if (GameLogic.curentLocationNumber == 0 && GameLogic.curentLevelNumber == 0)
			{
				Application.LoadLevelAsync("04_intro");
			}
			else
			{
				Application.LoadLevelAsync("03_briefing");
			}
			return false;

		case IF_ACTION.BACK_TO_MAIN_MENU:
			((InterfaceAPvDZ)InputManager.Interface).successBack.action = IF_ACTION.NONE;
			IF_Menu.Activate(IF_MENU_ID.LOADING_GAME);
			IF_Interface.menuID = IF_MENU_ID.MAIN_MENU;
			Application.LoadLevelAsync("01_menu");
			return false;
		}
		return true;
	}
}
