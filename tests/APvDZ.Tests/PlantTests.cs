using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlantTests : GameTest
{
	// from the debug menu, with the given promotions ("I_R": entity I to rank R), through the briefing into level L-N
	void StartLevel(string level, params string[] ranks)
	{
		Run("type debug", "wait 3");
		foreach (string r in ranks) Run("press upgrade" + r);
		Run("press level" + level, "wait 1");
		// The briefing may need several skips, so at most 8 are pressed.
		for (int i = 0; i < 8 && Engine.loadedScene == "03_briefing"; i++) Run("press skip", "wait 1");
		Run("wait 2", "press close", "wait 1");
		Assert.False(GameLogic.isPause);
		// Exceptions raised while getting here are dropped, so NoExceptions judges only the test's
		// own steps.
		Engine.exceptions.Clear();
	}

	static BasePlant[] Plants()
	{
		GameLogic logic = (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
		// Read by reflection, so renaming the private _plants field fails here only when the test
		// runs.
		return (BasePlant[])typeof(PlantControl).GetField("_plants", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(logic.plants);
	}

	static string OnScreen(Vector3 world)
	{
		// World to screen: scaled by the pixel size, then moved from the centre to the corner.
		// With dimentions of 1024x768, the world origin lands at 512 384.
		Vector2 p = (Vector2)world / InputManager.pixelSize + InputManager.dimentions * 0.5f;
		return string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0}", p.x, p.y);
	}

	// the zombie with the most health in the middle of the board, held there
	BaseEnemy Target()
	{
		BaseEnemy best = null;
		// Waits up to 30 seconds for a jumping zombie with health between cell centres 4 and 10.
		for (int i = 0; i < 30 && best == null; i++)
		{
			Run("wait 1");
			foreach (BaseEnemy e in BaseEnemy.all)
			{
				float x = e.transform.position.x;
				if (e is JumpEnemy && e.health > 0 && x > PathClass.XToCellCenterX(4) && x < PathClass.XToCellCenterX(10) && (best == null || e.health > best.health)) best = e;
			}
		}
		Assert.True(best != null, player.Show());
		// Frozen so the target stays where it was aimed until the shot lands.
		BaseEnemy.FreezeAll();
		return best;
	}

	// the plant is chosen, aimed from its right at the enemy's body and let go; the health the enemy lost after some seconds
	float Shoot(BasePlant plant, BaseEnemy enemy, float seconds)
	{
		float before = enemy.health;
		Vector3 from = plant.transform.position + Vector3.right * CONST.CELL_RADIUS * 2;
		Run("tap " + OnScreen(plant.transform.position + Vector3.up * CONST.CELL_RADIUS * .25f),
			"drag " + OnScreen(from) + " " + OnScreen(enemy.transform.position + Vector3.up * CONST.CELL_RADIUS * .5f),
			"wait " + seconds.ToString(CultureInfo.InvariantCulture));
		return before - enemy.health;
	}

	[Fact]
	public void EachPlantsShotDamagesAnEnemyInItsReach()
	{
		List<string> hit = new List<string>();
		foreach (string level in new string[] { "1_8", "3_8", "2_3" })
		{
			if (hit.Count > 0) player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
			StartLevel(level);
			foreach (BasePlant plant in Plants())
			{
				// Each plant type is shot once, in the first level that fields it. Together the
				// three levels must field 7 types.
				if (hit.Contains(plant.GetType().Name)) continue;
				Assert.True(Shoot(plant, Target(), plant is Pumpkin ? 12 : 2) > 0, plant.GetType().Name + " in level " + level);
				hit.Add(plant.GetType().Name);
			}
			NoExceptions();
		}
		Assert.Equal(7, hit.Count);
	}

	// Napalm: a pepper promoted to rank 2 leaves a fire that burns harder than a new pepper's
	[Fact]
	public void NapalmBurnsHarderThanANewPeppersFire()
	{
		float[] burnt = new float[2];
		for (int i = 0; i < 2; i++)
		{
			if (i > 0) player = new Player(PlayerPrefs.path, 1, 1024, 768, log.Add);
			StartLevel("3_8", i == 0 ? "6_0" : "6_2");
			burnt[i] = Shoot(Plants()[1], Target(), 1.5f);
		}
		Assert.True(burnt[0] > 0);
		// More than double: if a new pepper burns 3, napalm must burn over 6.
		Assert.True(burnt[1] > 2 * burnt[0], burnt[1] + " after " + burnt[0]);
		NoExceptions();
	}
}
