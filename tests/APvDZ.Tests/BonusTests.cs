/*
 * Bonus tests drop a parachute by hand with only one bonus type allowed and tap it and then its
 * bonus to check each effect. They also play a level whose parachutes run out untouched to check
 * that it ends as a win. Taps go through world-to-screen conversion in TapAt.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class BonusTests : GameTest
{
	void TapAt(Vector3 world)
	{
		// World units divided by pixelSize, shifted by half the screen because the world origin
		// sits at the screen centre: on a 1024x768 screen world (0,0) gives pixel (512,384).
		Vector2 p = (Vector2)world / InputManager.pixelSize + InputManager.dimentions * 0.5f;
		Run(string.Format(CultureInfo.InvariantCulture, "tap {0:F0} {1:F0}", p.x, p.y));
	}

	// a box dropped on a parachute releases a bonus of the one type the level allows; both are tapped
	void TakeBonus(BONUS_TYPE type)
	{
		// All eight chances are zeroed except the wanted type's, which gets 1, so the box can hold
		// no other bonus.
		for (int i = 0; i < 8; i++) GameLogic.bonusChanses[i] = i == (int)type ? 1 : 0;
		Parachute parachute = (Parachute)Object.Instantiate(Prefabs.aeroPrafab[1]);
		parachute.transform.parent = ((Bonuses)Object.FindObjectOfType(typeof(Bonuses))).transform;
		// Gives the parachute time to come down into reach before it is tapped.
		Run("wait 1.5");
		TapAt(parachute.transform.position);
		// Tapping the parachute must release exactly one bonus, and tapping that bonus must take
		// it.
		Assert.Single(Bonus.all);
		TapAt(((Bonus)Bonus.all[0]).transform.position);
		Assert.Empty(Bonus.all);
	}

	[Fact]
	public void TakingABonusAppliesItsEffect()
	{
		// level 1-1 drops no parachutes of its own; its first enemies are on the board
		Run("press play", "press location1", "wait 1", "press skip", "wait 2", "press close", "wait 3");
		Assert.Equal("02_back_0", Engine.loadedScene);

		TakeBonus(BONUS_TYPE.RELOAD);
		Assert.True(Bonuses.isReload);

		// The fertilizer is hit first so that the health bonus has something to restore, read 1.5
		// s later as 3.
		Fertilizer.MakeDamage(0);
		TakeBonus(BONUS_TYPE.HEALTH);
		Run("wait 1.5");
		Assert.Equal(3, ((Fertilizer)Fertilizer.all[0]).GetHealth());

		TakeBonus(BONUS_TYPE.SLOW);
		Assert.Contains(" slowed", player.Show());
		TakeBonus(BONUS_TYPE.POISON);
		Assert.Contains(" poisoned", player.Show());
		TakeBonus(BONUS_TYPE.FROZE);
		Assert.Contains(" frozen", player.Show());

		TakeBonus(BONUS_TYPE.COIN_SILVER);
		TakeBonus(BONUS_TYPE.COIN_GOLD);
		// A silver coin and a gold coin together earn 60 in this level.
		Assert.Contains("coins earned 0+60", player.Show());

		TakeBonus(BONUS_TYPE.EARTHQUAKE);
		Assert.True(Bonuses.canShake);
		Run("press earthquake");
		Assert.False(Bonuses.canShake);
		NoExceptions();
	}

	[Fact]
	public void ABonusOnlyLevelEndsWhenItsParachutesAreSpent()
	{
		// Level numbers count from zero, so 12 is level 1-13.
		GameLogic.curentLevelNumber = 12;
		Run("press play", "press location1", "wait 1");
		// Up to ten skips until the board scene loads, however many briefing screens there are.
		for (int i = 0; i < 10 && Engine.loadedScene != "02_back_0"; i++) Run("press skip", "wait 0.5");
		Run("wait 2");
		Assert.False(GameLogic.isEnd);
		Assert.True(Bonuses.count < GameLogic.bonusChanses.totalCount);

		// nothing tapped: the parachutes fall past the board
		for (int i = 0; i < 60 && !GameLogic.isEnd; i++) Run("wait 1");
		Assert.True(GameLogic.isEnd);
		Assert.False(GameLogic.isLose);
		// All eight parachutes are spent once the level ends, and none are left in the air.
		Assert.Equal(8, Bonuses.count);
		Assert.Empty(AeroBase.all);
		NoExceptions();
	}
}
