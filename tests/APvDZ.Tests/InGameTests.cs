using UnityEngine;
using Xunit;

public class InGameTests : GameTest
{
	// level 1-1 from the main menu through the intro, its first-enemy hint closed
	void StartFirstLevel()
	{
		Run("press play", "press location1", "wait 1", "press skip", "wait 2", "press close", "wait 1");
		Assert.Equal("02_back_0", Engine.loadedScene);
		Assert.False(GameLogic.isPause);
	}

	static float EnemyX()
	{
		// Throws when no enemy is on the board.
		return ((BaseEnemy)BaseEnemy.all[0]).transform.position.x;
	}

	[Fact]
	public void PauseHoldsTheLevelUntilResumed()
	{
		StartFirstLevel();
		Run("press pause");
		Assert.Equal(IF_MENU_ID.MENU_PAUSE, IF_Menu.active.id);
		Assert.True(GameLogic.isPause);
		float x = EnemyX();
		Run("wait 2");
		// Exact equality: the enemy must not move at all while paused.
		Assert.Equal(x, EnemyX());

		Run("press resume", "wait 1");
		Assert.Equal(IF_MENU_ID.MENU_INTERFACE, IF_Menu.active.id);
		Assert.False(GameLogic.isPause);
		// Enemies advance towards smaller x.
		Assert.True(EnemyX() < x);

		// a hint put away with all the menus opens again and resumes the level when closed
		((InterfaceAPvDZ)InputManager.Interface).SetHint(0);
		IF_Menu.DeactivateAll();
		((InterfaceAPvDZ)InputManager.Interface).SetHint(0);
		Run("press close");
		Assert.False(GameLogic.isPause);
		NoExceptions();
	}

	[Fact]
	public void ASpecialWithAChargeSpendsItAndWithoutOffersMore()
	{
		// level 1-8 won, whose tutorial unlocks the untouchable special (-1 to 0), and one charge bought
		GameLogic.curentLevelNumber = 7;
		// SetLevelPoints stores under curentLevelNumber, so it is set to 7 (level 1-8) and back to
		// 0 to play 1-1.
		APvDZ_Progress.SetLevelPoints(100);
		GameLogic.curentLevelNumber = 0;
		Upgrade.AddSpec((int)SPEC_TYPE.STREAM, 2);
		StartFirstLevel();

		// spent, it freezes the enemies while the level goes on
		Run("press untouchable");
		Assert.Equal(0, Upgrade.GetSpec((int)SPEC_TYPE.STREAM));
		float x = EnemyX();
		Run("wait 3");
		Assert.False(GameLogic.isPause);
		Assert.Equal(x, EnemyX());

		Run("press untouchable");
		// With no charge left the press pauses into the continue menu and spends nothing.
		Assert.Equal(IF_MENU_ID.INGAME_CONTINUE, IF_Menu.active.id);
		Assert.True(GameLogic.isPause);
		Assert.Equal(0, Upgrade.GetSpec((int)SPEC_TYPE.STREAM));
		Run("press continue");
		Assert.Equal(IF_MENU_ID.MENU_INTERFACE, IF_Menu.active.id);
		Assert.False(GameLogic.isPause);
		NoExceptions();
	}
}
