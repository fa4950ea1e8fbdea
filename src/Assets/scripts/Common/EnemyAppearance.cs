/*
 * Describes one enemy entry in a spawn list: its type, a time offset from the previous entry, boss
 * health and whether to wait for the kill. These are stored as a space-separated line that the
 * string constructor reads in the same order ToString writes it.
 */
using System;
using System.Globalization;
using SolriRix;

[Serializable]
public class EnemyAppearance
{
	public ENEMY_TYPE	enemyType;	// тип врага
	public float		deltaTime;	// временный оффсет от предыдущего
	public float		bossHealth;	// здоровье босса (если босс)
	public bool			waitForDeath; // ждать пока убьют
	
	public EnemyAppearance() : this(ENEMY_TYPE.UNKNOWN, 0.0f, 0.0f, false)
	{
	}
	
	public EnemyAppearance(ENEMY_TYPE enemyType, float deltaTime) : this(enemyType, deltaTime, 0.0f, false)
	{
	}
	
	public EnemyAppearance(ENEMY_TYPE enemyType, float deltaTime, float bossHealth, bool waitForDeath)
	{
		this.enemyType = enemyType;
		this.deltaTime = deltaTime;
		this.bossHealth = bossHealth;
		this.waitForDeath = waitForDeath;
	}
	
	public EnemyAppearance(string data)
	{
		string[] s = data.Split ("//".ToCharArray()) [0].Split(" ".ToCharArray());
		if (s.Length > 0) 
			enemyType = (ENEMY_TYPE) StringExt.EnumParse<ENEMY_TYPE>(s[0]);
		else
			enemyType = ENEMY_TYPE.UNKNOWN;
		if (s.Length > 1) 
			deltaTime = float.Parse (s [1], CultureInfo.InvariantCulture);
		else			
			deltaTime = 0.0f;
		if (s.Length > 2) 
			bossHealth = float.Parse (s [2], CultureInfo.InvariantCulture);
		else			
			bossHealth = 0.0f;
		if (s.Length > 3) 
			waitForDeath = true.ToString () == s[3];
		else			
			waitForDeath = false;
	}
	
	public override string ToString()
	{
		string s = string.Empty;
		s += enemyType.ToString () + " ";
		s += deltaTime.ToString () + " ";
		s += bossHealth.ToString () + " ";
		s += waitForDeath.ToString ();
		return s;
	}
}
