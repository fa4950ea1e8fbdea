/*
 * Tests the paid secret level that the level 1-5 briefing offers: buying it, winning it with its
 * loot, and refusing or skipping it. Both tests reach the secret popup through the debug menu.
 * SetPaid has to be called before the secret button is pressed for the purchase to go through.
 * Once the secret is bought, back returns to the same popup, and its button now starts the level
 * instead of buying it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SecretTests : GameTest
{
	// the briefing of level 1-5, which has a secret, until its popup shows
	void ReachSecretPopup()
	{
		Run("type debug", "press level1_5", "wait 3");
		Assert.Equal("03_briefing", Engine.loadedScene);
		Assert.Equal(IF_MENU_ID.SECRET, IF_Menu.activePopup.id);
	}

	[Fact]
	public void APaidSecretIsPlayedAndItsWinShowsTheSecretScreenAndPaysItsLoot()
	{
		AppStore.SetPaid(APvDZ_Platform.prefix + ".secret1");
		ReachSecretPopup();
		Assert.Contains("text \"Buy\"", player.Show());
		Run("press secret");
		Assert.Equal(IF_MENU_ID.BUY_SUCCESS, IF_Menu.activePopup.id);
		Assert.True(AllLevels.WasBoughtSecret());

		// back to the secret popup, which now plays
		Run("press back");
		Assert.Equal(IF_MENU_ID.SECRET, IF_Menu.activePopup.id);
		Assert.Contains("button secret SECRET_BUTTON_DOWN 0", player.Show());
		Run("press secret", "wait 2");
		Assert.Equal("02_back_0", Engine.loadedScene);
		Assert.Contains("text \"Secret level!\"", player.Show());

		// every enemy shot as it comes, the carrot boxes let through
		for (int s = 0; s < 150 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			if (IF_Menu.activePopup != null && IF_Menu.activePopup.id == IF_MENU_ID.HINT) Run("press close");
			foreach (BaseEnemy e in new List<object>(BaseEnemy.all.ToArray()).ConvertAll(o => (BaseEnemy)o))
				if (!(e is CarrotBox)) e.ApplyDamage(100);
		}
		Assert.False(GameLogic.isLose);
		Run("wait 5");
		Assert.Equal(IF_MENU_ID.MENU_START_WIN_SECRET, IF_Menu.active.id);
		Assert.True(AllLevels.WasWinSecret());
		Assert.False(AllLevels.MustPlaySecret());

		// the loot: 100 coins a coin box, each gadget taken
		Assert.NotEmpty(CarrotBox.takenBox);
		// Each coin box taken must add 100 points, so three coin boxes give "+300 box points".
		int coinBoxes = CarrotBox.takenBox.FindAll(b => b == CARROT_BOX_TYPE.COINS).Count;
		Assert.Contains("+" + (100 * coinBoxes) + " box points", player.Show());
		foreach (CARROT_BOX_TYPE b in CarrotBox.takenBox)
			if (b >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER) Assert.True(Upgrade.IsGadget((UPGRADE_ENTITY)(b - CARROT_BOX_TYPE.UPGRADE_SUNFLOWER)));

		// next: the level's own briefing, the secret no more offered
		Assert.Equal(4, GameLogic.curentLevelNumber);
		Run("press next", "wait 4");
		Assert.Equal("03_briefing", Engine.loadedScene);
		Assert.Equal(IF_MENU_ID.BRIEFING, IF_Menu.active.id);
		Assert.Null(IF_Menu.activePopup);
		NoExceptions();
	}

	[Fact]
	public void AnUnpaidSecretEndsInFailStaysLockedAndOnceSkippedStaysClosed()
	{
		ReachSecretPopup();
		Run("press secret");
		Assert.Contains("AppStore: purchase " + APvDZ_Platform.prefix + ".secret1 unpaid", log);
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		Assert.False(AllLevels.WasBoughtSecret());
		Assert.True(AllLevels.MustPlaySecret());
		Run("press back");
		Assert.Equal(IF_MENU_ID.SECRET, IF_Menu.activePopup.id);
		Assert.Equal(IF_MENU_ID.BRIEFING, IF_Menu.active.id);

		// Skipping clears MustPlaySecret. The rest of the test checks that this survives a quit
		// and a new Player built on the same PlayerPrefs path.
		Run("press skip");
		Assert.Null(IF_Menu.activePopup);
		Assert.False(AllLevels.MustPlaySecret());

		// a new game: the briefing goes on without it
		Run("quit");
		player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
		Run("type debug", "press level1_5", "wait 3", "press skip");
		Assert.Equal(IF_MENU_ID.BRIEFING, IF_Menu.active.id);
		Assert.Null(IF_Menu.activePopup);
		Assert.False(AllLevels.WasBoughtSecret());
		NoExceptions();
	}
}
