/*
 * Covers the trial wall, the review request, the offer after repeated losses, and typed codes.
 * Levels are started from the map or the debug menu and ended directly through GameLogic.GameOver.
 * EndLevel waits past the end delay and any achievement popups before the checks run. A new Player
 * on the same PlayerPrefs path restarts the game with its saved progress.
 */
using UnityEngine;
using Xunit;

public class TrialTests : GameTest
{
	// from the briefing into the level, then its end, and the end screen 4 s later past the achievements got
	void EndLevel(bool win)
	{
		// Up to 10 skip presses, one second apart, get past the briefing until a battle scene
		// loads.
		for (int i = 0; i < 10 && Engine.loadedScene == "03_briefing"; i++) Run("press skip", "wait 1");
		Assert.StartsWith("02_back_", Engine.loadedScene);
		GameLogic.GameOver(win);
		Run("wait 5");
		// At most five achievement popups are closed, so the loop ends even if more keep
		// appearing.
		for (int i = 0; i < 5 && IF_Menu.activePopup != null && IF_Menu.activePopup.id == IF_MENU_ID.GOT_ACHIEVEMENT; i++) Run("press continue");
	}

	void PlayFromMap(int level)
	{
		GameLogic.curentLevelNumber = level;
		Run("press play", "press location1", "wait 1");
	}

	[Fact]
	public void TheTrialWallStopsLevelEightUnpaidAndAPaidUnlockOpensIt()
	{
		GameLogic.curentLevelNumber = 0;
		// Giving level 0 its points and then winning level 6 (1-7) must leave no level 8 behind
		// the trial wall; the first location starts over at the intro.
		APvDZ_Progress.SetLevelPoints(100);
		PlayFromMap(6);
		EndLevel(true);
		Run("press menu", "wait 1");
		// the map's first location starts over: no level 8
		Run("press play", "press location1", "wait 1");
		Assert.Equal("04_intro", Engine.loadedScene);

		// a new start of the game offers the full version; the store refuses
		player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
		Assert.Equal(IF_MENU_ID.CHOICE_UPGRADE_MENU, IF_Menu.activePopup.id);
		Run("press full_version");
		Assert.Contains("AppStore: purchase com.example.apvdz.unlock unpaid", log);
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		// refused from the main menu: back to the settings, which offer the restore
		Run("press back");
		Assert.Equal(IF_MENU_ID.SETINGS, IF_Menu.active.id);
		Run("press back", "press play", "tap 900 384", "wait 1", "press location2", "wait 1");
		Assert.Equal(IF_MENU_ID.MAIN_UPGRADE, IF_Menu.active.id);
		Assert.False(Upgrade.WasUnlocked());

		AppStore.SetPaid(APvDZ_Platform.prefix + ".unlock");
		Run("press buy");
		Assert.True(Upgrade.WasUnlocked());
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		Run("press back");
		Assert.Equal(IF_MENU_ID.SHOP, IF_Menu.active.id);
		Assert.Null(IF_Menu.activePopup);
		Run("press back", "press play", "press location1", "wait 1");
		for (int i = 0; i < 10 && Engine.loadedScene == "03_briefing"; i++) Run("press skip", "wait 1");
		Assert.Contains("level 1-8 phase", player.Show());
		NoExceptions();
	}

	[Fact]
	public void AWinOfTheReviewLevelAsksForAReviewUntilOneIsLeft()
	{
		// The win of level review_level_number - 1 must set an alert callback. Answering it with 1
		// opens review_link and clears the callback.
		PlayFromMap(APvDZ_Platform.review_level_number - 1);
		EndLevel(true);
		Assert.NotNull(AMAlerts.callback);
		Run("alert 1");
		Assert.Contains("OpenURL " + APvDZ_Platform.review_link, string.Join("\n", log));
		Assert.Null(AMAlerts.callback);

		// Winning the same level again must show the plain win menu with no new alert, since a
		// review was already left.
		GameLogic.curentLevelNumber = APvDZ_Platform.review_level_number - 1;
		Run("press next", "wait 1");
		EndLevel(true);
		Assert.Equal(IF_MENU_ID.MENU_START_WIN, IF_Menu.active.id);
		Assert.Null(AMAlerts.callback);
		NoExceptions();
	}

	[Fact]
	public void ThreeLossesInARowGiveAnUntouchableAndAFirstAidWithTheOffer()
	{
		// Revert restores the debug menu's starting state. Three losses of level 2-1 in a row must
		// then give one charge each of specials 1 and 2 with the MENU_BUY popup, and the earlier
		// losses must show no popup.
		Run("type debug", "wait 3", "press revert");
		for (int loss = 1; loss <= 3; loss++)
		{
			Assert.Null(IF_Menu.activePopup);
			Run("type debug", "wait 3", "press level2_1", "wait 1");
			EndLevel(false);
			if (loss < 3) Run("press menu", "wait 1");
		}
		Assert.Equal(IF_MENU_ID.MENU_BUY, IF_Menu.activePopup.id);
		Assert.Equal(1, Upgrade.GetSpec(1));
		Assert.Equal(1, Upgrade.GetSpec(2));
		Run("press continue");
		Assert.Equal(IF_MENU_ID.MENU_START_LOSSE, IF_Menu.active.id);
		NoExceptions();
	}

	[Fact]
	public void TypedCodesOpenTheDebugMenuAndAddFiveHundredCoinsOnce()
	{
		// Typing money must add exactly 500 coins to a fresh balance, and typing debug must then
		// open the debug menu.
		Run("type money", "wait 3");
		Assert.Equal(500, Upgrade.GetCoins());
		Run("type debug", "wait 3");
		Assert.Equal(IF_MENU_ID.DEBUG, IF_Menu.active.id);
		Run("press back");
		Assert.Equal(IF_MENU_ID.MAIN_MENU, IF_Menu.active.id);
		NoExceptions();
	}
}
