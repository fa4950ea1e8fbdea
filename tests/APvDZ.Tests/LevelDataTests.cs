using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LevelDataTests : GameTest
{
	// from the map and the briefing into level 1-15, as a player goes
	GameLogic StartLevel15()
	{
		// Numbers are zero-based: location 0 and level 14 make level 1-15.
		GameLogic.curentLocationNumber = 0;
		GameLogic.curentLevelNumber = 14;
		Run("press play", "press location1", "wait 2", "press skip", "wait 1");
		Assert.Equal("02_back_0", Engine.loadedScene);
		return (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
	}

	[Fact]
	public void ABossLevelStartsFromItsFile()
	{
		GameLogic game = StartLevel15();
		Assert.Equal(BOSS_TYPE.DEFAULT, GameLogic.bossType);
		Assert.Equal(new PLANT_TYPE[] { PLANT_TYPE.SUNFLOWER_AG, PLANT_TYPE.TOMATO, PLANT_TYPE.PUMPKIN }, game.curentLevel.plants);
		Assert.Equal(new int[] { 4, 6, 6 }, new int[] { GameLogic.shelfPositions[2].x, GameLogic.shelfPositions[2].y, GameLogic.shelfPositions[2].width });
		Assert.Equal(new ENEMY_TYPE[] { ENEMY_TYPE.INFANTRY, ENEMY_TYPE.HEAVY_INFANTRY, ENEMY_TYPE.PILOT, ENEMY_TYPE.GRAVEDIGGER, ENEMY_TYPE.KAMIKAZE },
			System.Array.ConvertAll(GameLogic.enemyAppearances, e => e.enemyType));
		Assert.Equal(5f, GameLogic.enemyAppearances[2].deltaTime);
		Assert.Equal(ENEMY_TYPE.RED_BARON, GameLogic.enemyLoopAppearances[3].enemyType);
		Assert.Equal(6, GameLogic.enemyLoopAppearances.Length);
		Assert.Equal(0, GameLogic.bonusChanses.totalCount);
		Assert.Contains("enemy Captain", player.Show());

		// a fraction in a level file reads the same where the locale writes a decimal comma
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes a decimal comma, so a parse that follows the current culture would misread
		// "0.5".
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			game.curentLevel.FromString("KAMIKAZE_PARAMETER\n0.5 5 20");
			Assert.Equal(0.5f, game.curentLevel.kamikazeParameter.moveSpeed);
		}
		finally
		{
			// Restored in finally, so a failed assert leaves no later test on the German culture.
			CultureInfo.CurrentCulture = culture;
		}
	}

	// every start reaches the sack of each path, and only the sack ends a walk
	static void Reaches(Node start, int path, Node end)
	{
		HashSet<Node> seen = new HashSet<Node>();
		Stack<Node> left = new Stack<Node>();
		left.Push(start);
		while (left.Count > 0)
		{
			Node n = left.Pop();
			// A node met again is not walked twice, which also ends the walk where shelves form a
			// cycle.
			if (!seen.Add(n)) continue;
			if (n != end) Assert.True(n.shelfNodes[path].Count > 0, n + " leads nowhere on path " + path);
			else Assert.Empty(n.shelfNodes[path]);
			foreach (Node next in n.shelfNodes[path]) left.Push(next);
		}
		// Without this, a start whose shelves all loop back would pass without ever reaching the
		// sack.
		Assert.Contains(end, seen);
	}

	[Fact]
	public void EveryLevelIsReadAndItsShelvesLeadFromEachStartToBothSacks()
	{
		GameLogic game = StartLevel15();
		List<TextAsset> texts = new List<TextAsset>();
		for (int loc = 0; loc < 3; loc++)
		{
			texts.AddRange(game.allLevels[loc]);
			// Secret slots hold null where a level has none, so only the filled ones are counted.
			texts.AddRange(System.Array.FindAll(game.allLevels.secret[loc], t => t != null));
		}
		// Adding or removing a level or secret file changes this count.
		Assert.Equal(48, texts.Count);
		foreach (TextAsset text in texts)
		{
			// A fresh GameLevel per file, so nothing read from one file carries into the next.
			game.curentLevel = new GameLevel();
			game.curentLevel.FromString(text.text);
			Assert.DoesNotContain(game.curentLevel.plants, p => (int)p < 0);
			// the Eggplant is a pilot with no shot: a board that fields it throws when it is aimed
			Assert.DoesNotContain(PLANT_TYPE.EGGPLANT, game.curentLevel.plants);
			Assert.True((int)game.curentLevel.bossType >= 0, text.name);
			foreach (EnemyAppearance e in game.curentLevel.enemyAppearances) Assert.True(e.enemyType > ENEMY_TYPE.UNKNOWN, text.name);
			foreach (EnemyAppearance e in game.curentLevel.enemyLoopAppearances) Assert.True(e.enemyType > ENEMY_TYPE.UNKNOWN, text.name);

			// Generated after each file is read, so every level's shelves are checked on their
			// own.
			Assert.True(PathClass.Generate());
			for (int s = 0; s < Node.START_COUNT; s++)
			{
				for (int path = 0; path < Node.END_COUNT; path++) Reaches(Node.startNodes[s], path, Node.endNodes[path]);
			}
			// walkers coming back from the sacks' side reach the start shelf
			Reaches(Node.startNodes[3], (int)PathBrain.PATH_TYPE.BORDER, Node.endNodes[2]);
			Reaches(Node.startNodes[4], (int)PathBrain.PATH_TYPE.BORDER, Node.endNodes[2]);
		}
	}
}
