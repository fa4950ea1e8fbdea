/*
 * Plays the first level with the first-aid and airstrike specials unlocked. It checks that each
 * spends a charge, that the buy-more-charges popup handles a refused store, and that escape pauses
 * and resumes. StartFirstLevel marks the unlocking levels as won and sets both charge counts to an
 * exact value before entering the battle scene.
 */
using UnityEngine;
using Xunit;

public class SpecialTests : GameTest
{
	// levels 1-6 and 1-14 won: first aid and airstrike unlocked, each with the charges given
	void StartFirstLevel(int charges)
	{
		// Levels 5 and 13, counted from zero, are levels 1-6 and 1-14; each gets 100 points so it
		// counts as won.
		foreach (int level in new int[] { 5, 13 })
		{
			GameLogic.curentLevelNumber = level;
			APvDZ_Progress.SetLevelPoints(100);
		}
		GameLogic.curentLevelNumber = 0;
		// Adding charges minus the current count sets the count to exactly charges: asking for 1
		// while 3 are held adds -2.
		Upgrade.AddSpec((int)SPEC_TYPE.ARMAGEDDON, charges - Upgrade.GetSpec((int)SPEC_TYPE.ARMAGEDDON));
		Upgrade.AddSpec((int)SPEC_TYPE.FERTILIZER, charges - Upgrade.GetSpec((int)SPEC_TYPE.FERTILIZER));
		Run("press play", "press location1", "wait 1", "press skip", "wait 2", "press close", "wait 1");
		Assert.Equal("02_back_0", Engine.loadedScene);
	}

	[Fact]
	public void FirstAidAndAirstrikeEachSpendAChargeAndDoTheirWork()
	{
		StartFirstLevel(1);
		// The fertilizer is damaged by 1 so first aid's work shows in its health, which must be
		// back at 3 afterwards.
		Fertilizer.MakeDamage(1);
		Run("wait 0.1", "press first_aid", "wait 1.5");
		Assert.Equal(0, Upgrade.GetSpec((int)SPEC_TYPE.FERTILIZER));
		Assert.Equal(3, ((Fertilizer)Fertilizer.all[1]).GetHealth());

		// the first infantry on the board, none killed yet
		Run("wait 18");
		Assert.DoesNotContain(log, l => l.StartsWith("DeathEnemy"));
		Run("press airstrike", "wait 5");
		Assert.Equal(0, Upgrade.GetSpec((int)SPEC_TYPE.ARMAGEDDON));
		Assert.Contains(log, l => l.StartsWith("DeathEnemy Infantry"));
		Assert.False(GameLogic.isPause);
		NoExceptions();
	}

	[Fact]
	public void ShortOfCoinsTheMoreChargesPopupOffersTheStoreAndReturnsToTheLevel()
	{
		StartFirstLevel(0);
		Upgrade.AddCoins(50);
		Run("press airstrike", "press buy_airstrike");
		Assert.Equal(IF_MENU_ID.NOT_ENOUGH_COINS, IF_Menu.activePopup.id);
		Run("press buy_coins");
		Assert.Equal(IF_MENU_ID.FAIL, IF_Menu.activePopup.id);
		Run("press back");
		Assert.Null(IF_Menu.activePopup);
		// With the store refusing, back leaves the level paused behind INGAME_CONTINUE. Coins and
		// charges stay unchanged until continue is pressed.
		Assert.Equal(IF_MENU_ID.INGAME_CONTINUE, IF_Menu.active.id);
		Assert.True(GameLogic.isPause);

		Run("press continue");
		Assert.Equal(IF_MENU_ID.MENU_INTERFACE, IF_Menu.active.id);
		Assert.False(GameLogic.isPause);
		Assert.Equal(50, Upgrade.GetCoins());
		Assert.Equal(0, Upgrade.GetSpec((int)SPEC_TYPE.ARMAGEDDON));
		NoExceptions();
	}

	[Fact]
	public void EscapePausesTheLevelAndResumesIt()
	{
		StartFirstLevel(0);
		Run("key esc");
		Assert.Equal(IF_MENU_ID.MENU_PAUSE, IF_Menu.active.id);
		Assert.True(GameLogic.isPause);
		Run("key esc");
		Assert.Equal(IF_MENU_ID.MENU_INTERFACE, IF_Menu.active.id);
		Assert.False(GameLogic.isPause);
	}
}
