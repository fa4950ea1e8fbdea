using UnityEngine;

/// <summary>
/// Values 0..20 line up by number with STAT_ITEM.
/// </summary>
public enum SHOP_ITEM 
{
	UNKNOWN = -1,
	SUNFLOWER_1 = 0, 
	SUNFLOWER_2 = 1, 
	TOMATO_1 = 2, 
	TOMATO_2 = 3, 
	PUMPKIN_1 = 4, 
	PUMPKIN_2 = 5, 
	PEAS_1 = 6, 
	PEAS_2 = 7, 
	CUCUMBER_1 = 8, 
	CUCUMBER_2 = 9, 
	CORN_1 = 10, 
	CORN_2 = 11, 
	PEPPER_1 = 12, 
	PEPPER_2 = 13, 
	FIRS_AID = 14, 
	FIRS_AIDx3 = 15, 
	UNTOUCHABLE = 16, 
	UNTOUCHABLEx3 = 17, 
	TOTAL_ANNIHILATION = 18, 
	TOTAL_ANNIHILATIONx3 = 19, 
	PACK = 20, 
	COINS_10 = 21, 
	COINS_22 = 22, 
	COINS_52 = 23, 
	COINS_70 = 24, 
	COINS_200 = 25, 
	UPGRADE_ALL = 26, 
	ADD_DAMAGE = 27,
	/// <summary>
	/// ALL is implicitly 28, one past ADD_DAMAGE. New items go before it.
	/// </summary>
	ALL 
}

/// <summary>
/// The fields are static but neither const nor readonly, so any code may reassign them or write
/// into the arrays. Price tables follow fixed sums. PRICE_PLANT[7] is 10800, 60% of both plant
/// ranks together (4500 + 13500 = 18000). PRICE_SPEC[6] is 1350, 60% of five of each (5 × (100 +
/// 150 + 200) = 2250).
/// </summary>
public static class CONST
{
	// cell metrics: InputManager sets them from the screen; defaults for 1024x768
	public static Vector2 CELL_SIZE = new Vector2(0.78f, 0.875f);
	public static float CELL_RADIUS = 0.83f;
	public static float CHARACTER_SIZE_MULTIPLIER = 1.03f;
	public static float MAX_ANGLE = 81f;

	public static Vector3 GRAVITY = new Vector3(0f, -9.8f, 0f);

	// points per kill, in the order of GameLogic.DeathEnemy
	public static int[] KILL_ENEMY = new int[] {
		10,		// Infantry
		15,		// HeavyInfantry
		15,		// Kamikaze
		20,		// Gravedigger
		25,		// SeniorGravedigger
		30,		// Pyrotechnist
		30,		// Jackson
		25,		// PlateEnemy
		15,		// Pilot
		30,		// Elusive
		10,		// Intelligent
		20,		// GorillaEnemy
		20,		// RedBaron
		20,		// SturdyFellow
		500,	// Dracula
		300,	// Dyson
		300,	// Captain
		400,	// Zombopoleon
		500		// KingBoss
	};
	// bonus points for enemies killed by one blast (index: count, 5 and more)
	public static int[] KILL_POINTS = new int[] { 0, 0, 10, 25, 50, 100 };

	// rank * 8 + UPGRADE_ENTITY; [7] all plants to the highest rank (40% off), [15] the Artifact
	public static int[] PRICE_PLANT = new int[] {
		600, 500, 800, 400, 700, 600, 900, 10800,
		1800, 1500, 2400, 1200, 2100, 1800, 2700, 12000
	};
	// first aid x1, x3, untouchable x1, x3, airstrike x1, x3, 5 of each (40% off)
	public static int[] PRICE_SPEC = new int[] { 100, 250, 150, 375, 200, 500, 1350 };
	// coins in a handful, pouch, pot, chest, heap
	public static int[] PRICE_COINS = new int[] { 1000, 2200, 5200, 7000, 20000 };

	// speed multipliers by APvDZ_Progress.complexity + 2
	public static float[] JUMP_SPEED_MUL = new float[] { 0.8f, 0.9f, 1f, 1.1f, 1.2f };
	/// <summary>
	/// Same index as JUMP_SPEED_MUL, complexity + 2. Complexity 0 gives index 2 and 1.0; anything
	/// outside -2..2 throws IndexOutOfRangeException.
	/// </summary>
	public static float[] FLY_SPEED_MUL = new float[] { 0.8f, 0.9f, 1f, 1.1f, 1.2f };
	/// <summary>
	/// Narrower spread, in steps of 0.075 around 1.0.
	/// </summary>
	public static float[] OTHER_SPEED_MUL = new float[] { 0.85f, 0.925f, 1f, 1.075f, 1.15f };

	// boxes on birds, by ammo id (ENEMY_TYPE.BIRD_ROSE..BIRD_RED)
	public static float[] PARASHUTE_ENEMY_HEALTH = new float[] { 3f, 3f, 3f, 3f, 3f, 3f, 3f };
	/// <summary>
	/// Seven entries each, matching PARASHUTE_ENEMY_HEALTH index for index.
	/// </summary>
	public static float[] PARASHUTE_ENEMY_POINTS = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f };
	public static float[] PARASHUTE_ENEMY_PENALTY = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };

	// bonus alpha over its life (0..1): blinks before it vanishes
	public static float[] BONUS_FLASH_TIMES = new float[] { 0f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 0.95f, 1f };
	/// <summary>
	/// Read pairwise with BONUS_FLASH_TIMES, and both hold 10 entries. From 0.6 the alpha
	/// alternates between 1 and 0.2 every 0.05, then reaches 0 at 1.
	/// </summary>
	public static float[] BONUS_FLASH_VALUES = new float[] { 1f, 1f, 0.2f, 1f, 0.2f, 1f, 0.2f, 1f, 0.2f, 0f };

	public static float AERO_BONUS_TAP_RADIUS = 1f;
	public static float FERTILIZER_EXTRA_MUL = 2f;

	// carrot box loot chances, by location
	public static float[] CHANCE_SPEC_FIRS_AID = new float[] { 0.5f, 0.4f, 0.3f };
	/// <summary>
	/// One entry per location. The three spec chances add up to 1.0 at each location: 0.5+0.3+0.2,
	/// 0.4+0.35+0.25 and 0.3+0.4+0.3.
	/// </summary>
	public static float[] CHANCE_SPEC_UNTOUCHABLE = new float[] { 0.3f, 0.35f, 0.4f };
	public static float[] CHANCE_SPEC_ANNIHILATION = new float[] { 0.2f, 0.25f, 0.3f };
	public static float[] CHANCE_GADGET_SUNFLOWER = new float[] { 1f, 1f, 1f };
	public static float[] CHANCE_GADGET_TOMATO = new float[] { 1f, 1f, 1f };
	public static float[] CHANCE_GADGET_CORN = new float[] { 0.5f, 1f, 1f };
	public static float[] CHANCE_GADGET_PEAS = new float[] { 1f, 1f, 1f };
	public static float[] CHANCE_GADGET_CUCUMBER = new float[] { 0.5f, 1f, 1f };
	public static float[] CHANCE_GADGET_PUMPKIN = new float[] { 1f, 1f, 1f };
	public static float[] CHANCE_GADGET_PEPPER = new float[] { 0.5f, 0.5f, 1f };

	// by BOSS_TYPE
	private static float[] _bossHealth = new float[] { 0f, 60f, 40f, 50f, 60f, 100f, 145f, 120f, 45f, 50f, 55f, 40f, 70f, 150f };
	/// <summary>
	/// Indexes _bossHealth by the enum's int value. Index 0 gives 0, and any value outside 0..13
	/// throws IndexOutOfRangeException, so a new BOSS_TYPE needs an entry here.
	/// </summary>
	public static float BOSS_HEALTH(BOSS_TYPE type)
	{
		return _bossHealth[(int)type];
	}

	// order of the achievements list (ACHIEVEMENT values)
	public static int[] ACHIEVEMENT_ORDER = new int[] {
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,
		16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31
	};
}
