using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	// a level from the debug menu, through its briefing, until it plays
	void Play(string level)
	{
		Run("type debug", "wait 2.5", "press level" + level);
		// Skips briefing pages until the level unpauses, at most 20 times.
		for (int i = 0; i < 20 && GameLogic.isPause; i++) Run("press skip", "wait 0.5");
		Assert.False(GameLogic.isPause);
	}

	int Points()
	{
		// Throws a FormatException when the show text holds no "phase … points" line.
		return int.Parse(Regex.Match(player.Show(), @"phase \w+ points (\d+)").Groups[1].Value);
	}

	int Count(string line)
	{
		return log.FindAll(l => l == line).Count;
	}

	// each kind a level can send, with its index in CONST.KILL_ENEMY (-1: no points)
	static readonly object[][] kinds = {
		new object[] { ENEMY_TYPE.INFANTRY, 0 }, new object[] { ENEMY_TYPE.HEAVY_INFANTRY, 1 }, new object[] { ENEMY_TYPE.DESANT, 1 },
		new object[] { ENEMY_TYPE.KAMIKAZE, 2 }, new object[] { ENEMY_TYPE.GRAVEDIGGER, 3 }, new object[] { ENEMY_TYPE.SENIOR_GRAVEDIGGER, 4 },
		new object[] { ENEMY_TYPE.PYROTECHNIST, 5 }, new object[] { ENEMY_TYPE.JACKSON, 6 }, new object[] { ENEMY_TYPE.PILOT, 8 },
		new object[] { ENEMY_TYPE.ELUSIVE, 9 }, new object[] { ENEMY_TYPE.INTELLIGENT, 10 }, new object[] { ENEMY_TYPE.GORILLA, 11 },
		new object[] { ENEMY_TYPE.GORILLA_BIG, 11 }, new object[] { ENEMY_TYPE.RED_BARON, 12 }, new object[] { ENEMY_TYPE.STURDY_FELLOW, 13 },
		new object[] { ENEMY_TYPE.CARROT, -1 }, new object[] { ENEMY_TYPE.CARROT_BOMB, -1 }, new object[] { ENEMY_TYPE.CARROT_BOMBER, -1 },
		new object[] { ENEMY_TYPE.BOX_PEPPER, -1 }, new object[] { ENEMY_TYPE.BOX_CORN, -1 },
		new object[] { ENEMY_TYPE.BIRD_ROSE, -1 }, new object[] { ENEMY_TYPE.BIRD_RED, -1 }, new object[] { ENEMY_TYPE.BOSS_DYSON, 15 } };

	[Fact]
	public void EveryKindAppearsMovesAndDiesForItsPoints()
	{
		Play("1_13");	// sends none of its own
		List<BaseEnemy> dead = new List<BaseEnemy>();
		foreach (object[] kind in kinds)
		{
			BaseEnemy enemy = Enemies.DescentEnemy((ENEMY_TYPE)kind[0]);
			enemy.Appearance();
			Run("wait 0.5");
			Vector3 start = enemy.transform.position;
			Run("wait 2");
			string name = enemy.GetType().Name;
			Assert.Contains("enemy " + name + " at", player.Show());
			Assert.NotEqual(start, enemy.transform.position);

			// a senior gravedigger's plate takes the first blow
			int points = 0, deaths = Count("DeathEnemy " + name);
			// Up to three blows, since a plate can take the first. points is read before each
			// blow, so only the killing blow's score is compared.
			for (int i = 0; i < 3 && enemy.health > 0; i++)
			{
				points = Points();
				enemy.ApplyDamage(enemy.health);
			}
			int index = (int)kind[1];
			// Kinds marked -1 score nothing. The others score KILL_ENEMY times pointsMul, cut to
			// an int.
			Assert.Equal(index < 0 ? 0 : (int)(CONST.KILL_ENEMY[index] * enemy.pointsMul), Points() - points);
			// a carrot bomb blows up unscored
			Assert.Equal(enemy is CarrotBombNew ? deaths : deaths + 1, Count("DeathEnemy " + name));
			// a falling gorilla no longer stops a pumpkin on the shelf it hung by
			if (enemy is GorillaEnemy) Assert.False(enemy.PumpkinCollide(new Node(2, 4, null)));
			if (IF_Menu.activePopup != null) Run("press close");
			dead.Add(enemy);
		}
		Run("wait 5");
		// A destroyed Unity object compares equal to null, so this checks each one is gone.
		foreach (BaseEnemy enemy in dead) Assert.True(enemy == null, enemy + " is still there");

		// a baron shot as he drops a paratrooper falls past him instead of blowing up on him
		BaseEnemy baron = Enemies.DescentEnemy(ENEMY_TYPE.RED_BARON);
		baron.Appearance();
		// Waits up to 300 × 0.05 s = 15 s for a second enemy, the paratrooper, to appear.
		for (int i = 0; i < 300 && BaseEnemy.all.Count < 2; i++) Run("wait 0.05");
		baron.ApplyDamage(baron.health);
		Run("wait 0.3");
		Assert.True(baron != null);
		Assert.Equal(2, BaseEnemy.all.Count);
		NoExceptions();
	}

	[Fact]
	public void TheCaptainKilledWinsHisLevelAndScoresOnce()
	{
		Play("1_15");
		Run("wait 5");
		Captain captain = (Captain)Object.FindObjectOfType(typeof(Captain));
		captain.ApplyDamage(captain.health);
		Run("wait 3");
		Assert.Equal(1, Count("DeathEnemy Captain"));
		Assert.Contains(log, l => l.StartsWith("GameOver win"));
		Assert.True(GameLogic.isEnd && !GameLogic.isLose);
		foreach (BaseEnemy enemy in BaseEnemy.all) Assert.True(enemy.health <= 0);
		Assert.Equal(Points(), APvDZ_Progress.GetLevelPoints(0, 14));
		NoExceptions();
	}
}
