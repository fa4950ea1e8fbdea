using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
	// waits out the level, doing to each new enemy what `act` does, until it ends
	void PlayUntilEnd(System.Action<BaseEnemy> act)
	{
		// Capped at 120 one-second waits, like the level loop in AchievementTests.
		for (int s = 0; s < 120 && !GameLogic.isEnd; s++)
		{
			Run("wait 1");
			foreach (BaseEnemy e in BaseEnemy.all.ToArray()) act(e);
		}
		Assert.True(GameLogic.isEnd);
	}

	[Fact]
	public void AWinStoresTheScoreAndPaysCoinsOnce()
	{
		Run("press play", "press location1", "wait 1", "press skip", "wait 2", "press close");
		// every enemy shot dead as it comes
		PlayUntilEnd(e => e.ApplyDamage(100));
		int score = APvDZ_Progress.GetLevelPoints(0, 0);
		Assert.True(score > 0);
		// Coins are the score divided by 10 as integers, so 1234 points pay 123 coins.
		Assert.Equal(score / 10, Upgrade.GetCoins());
		int next = GameLogic.curentLevelNumber;

		// Further GameOver calls of either result must change neither score, coins, loss count nor
		// the next level.
		GameLogic.GameOver(true);
		GameLogic.GameOver(false);
		Run("wait 5");
		Assert.Equal(IF_MENU_ID.MENU_START_WIN, IF_Menu.active.id);
		Assert.Equal(score, APvDZ_Progress.GetLevelPoints(0, 0));
		Assert.Equal(score / 10, Upgrade.GetCoins());
		Assert.Equal(0, APvDZ_Progress._loseCount);
		Assert.Equal(next, GameLogic.curentLevelNumber);

		// a location's last level won: the full version's map reads 15/15, and the next location opens at its first level
		player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
		AppStore.SetPaid(APvDZ_Platform.prefix + ".unlock");
		Run("press full_version", "press back", "press back");
		// 14 is the fifteenth level counting from 0, the location's last.
		GameLogic.curentLevelNumber = 14;
		Run("press play", "press location1", "wait 1");
		for (int i = 0; i < 5 && Engine.loadedScene == "03_briefing"; i++) Run("press skip", "wait 1");
		GameLogic.GameOver(true);
		Run("wait 5", "press continue", "press menu", "wait 1", "press play");
		Assert.Contains("text \"15/15\"", player.Show());
		// Counting from 0: the second location at its first level.
		Assert.Equal(1, GameLogic.curentLocationNumber);
		Assert.Equal(0, GameLogic.curentLevelNumber);
		NoExceptions();
	}

	[Fact]
	public void ALossStoresNoScoreAndCountsTheLoss()
	{
		GameLogic.curentLevelNumber = 1;
		Run("press play", "press location1", "wait 2");
		for (int i = 0; i < 5 && Engine.loadedScene == "03_briefing"; i++) Run("press skip", "wait 1");
		// the first infantry shot dead for some points, the rest eat both sacks
		bool shot = false;
		// The flag lets only one infantry be shot.
		PlayUntilEnd(e => { if (!shot && e is Infantry) { e.ApplyDamage(100); shot = true; } });
		Assert.True(GameLogic.isLose);
		Assert.True(Upgrade.GetCoins() > 0);
		Assert.Equal(0, APvDZ_Progress.GetLevelPoints(0, 1));
		Assert.Equal(1, APvDZ_Progress._loseCount);

		// A win reported after the loss must not clear it or add a score.
		GameLogic.GameOver(false);
		GameLogic.GameOver(true);
		Run("wait 5");
		Assert.Equal(IF_MENU_ID.MENU_START_LOSSE, IF_Menu.active.id);
		Assert.Equal(0, APvDZ_Progress.GetLevelPoints(0, 1));
		Assert.Equal(1, APvDZ_Progress._loseCount);
		Assert.Equal(1, GameLogic.curentLevelNumber);
		NoExceptions();
	}
}
