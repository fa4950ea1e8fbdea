using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using SolriRix;

/// <summary>
/// A whole level. ToString writes it as header lines, named by FILE_MODE values, each followed by
/// data lines. FromString reads that text back.
/// </summary>
[Serializable]
public class GameLevel
{
	public PLANT_TYPE[]		plants = new PLANT_TYPE[3];
	public BonusChanses		bonusChanses;
	public EnemyAppearance[] enemyAppearances;
	public EnemyAppearance[] enemyLoopAppearances;
	public ShelfPosition[]	shelfPositions;
	public KamikazeParameter 	kamikazeParameter;
	public int 				carrotKillCount;
	public DescentParameter	descentParameter;
	public BOSS_TYPE		bossType;
	public int				fog;
	public FrogParameter	frogParameter;
	public float			boxPoints;
	public GoodPilotParameter	goodPilotParameter = new GoodPilotParameter();
	
	public GameLevel()
	{
		Clear ();
	}
	
	public void Clear()
	{
		// Allocates fresh objects so that no state is shared with a previous level.
		plants = new PLANT_TYPE[3];
		bonusChanses 	= new BonusChanses();
		descentParameter 	= new DescentParameter();
		kamikazeParameter 	= new KamikazeParameter();
		goodPilotParameter = new GoodPilotParameter();
		carrotKillCount	=	0;
		enemyAppearances	= new EnemyAppearance[0];
		enemyLoopAppearances = new EnemyAppearance[0];
		bossType	= BOSS_TYPE.NONE;
		shelfPositions 		= new ShelfPosition[0];
		fog = 0;
		frogParameter = new FrogParameter();
		boxPoints = 0;
	}
	
	public override string ToString()
	{
		string s = string.Empty;		
		s += FILE_MODE.PLANTS.ToString () + "\n" +
			 plants[0].ToString () + " " +
			 plants[1].ToString () + " " +
			 plants[2].ToString () + "\n";
		
		s += FILE_MODE.BONUS_CHANCES.ToString () + "\n" +
			bonusChanses.ToString () + "\n";
	
		s += FILE_MODE.SHELF_POSITIONS.ToString () + "\n";
		foreach(ShelfPosition shelfPosition in shelfPositions)
		{
			// Shelves with zero width are not written, so they do not survive a save/load round
			// trip.
			if(shelfPosition.width == 0) continue;
			s += shelfPosition.ToString () + "\n";
		}

		s += FILE_MODE.DESCENT_PARAMETER.ToString () + "\n" +
			descentParameter.ToString () + "\n";
		
		s += FILE_MODE.KAMIKAZE_PARAMETER.ToString () + "\n";
		s += kamikazeParameter.ToString () + "\n";			
		
		s += FILE_MODE.GOOD_PILOT_PARAMETER.ToString () + "\n";
		s += goodPilotParameter.ToString () + "\n";
		
		s += FILE_MODE.CARROT_PARAMETER.ToString () + "\n";
		s += carrotKillCount.ToString () + "\n";
		
		s += FILE_MODE.ENEMY_APPEARANCE.ToString () + "\n";
		foreach(EnemyAppearance enemyAppearance in enemyAppearances) 
		{
			// UNKNOWN entries are dropped when writing.
			if (enemyAppearance.enemyType == ENEMY_TYPE.UNKNOWN)
				continue;
			s += enemyAppearance.ToString () + "\n";
		}

		// The loop section is written only for a boss level, and FromString discards it otherwise.
		if (bossType != BOSS_TYPE.NONE)
		{
			s += FILE_MODE.ENEMY_LOOP_APPEARANCE.ToString () + "\n";
			foreach(EnemyAppearance enemyAppearance in enemyLoopAppearances) 
			{
				if (enemyAppearance.enemyType == ENEMY_TYPE.UNKNOWN)
					continue;
				s += enemyAppearance.ToString () + "\n";
			}
		}	
		
		s += FILE_MODE.BOSS_TYPE.ToString () + "\n" +
			bossType.ToString () + "\n";

		// The FOG section is omitted when fog is 0. FromString resets fog to 0 before reading, so
		// the value still comes back.
		if (fog > 0)
		{
			s += FILE_MODE.FOG.ToString () + "\n" +
				fog.ToString () + "\n";
		}

		s += FILE_MODE.FROG.ToString () + "\n" +
			 frogParameter.ToString () + "\n";

		s += FILE_MODE.BOX_POINTS.ToString () + "\n" +
			 boxPoints;
		
		return s;
	}
	
	/// <summary>
	/// Fields not mentioned in the text keep their current values. The exceptions are fog and the
	/// three lists, which are always rebuilt.
	/// </summary>
	public void FromString(string data)
	{
		FILE_MODE fileMode = FILE_MODE.DEFAULT;
		string[] strs = data.Split ("\n".ToCharArray ());
		
		ArrayList enemyAppearancesAL = new ArrayList ();
		ArrayList enemyLoopAppearancesAL = new ArrayList ();
		ArrayList shelfPositionsAL = new ArrayList ();

		fog = 0;

		foreach (string str in strs)
		{
			if (str.Length > 0)
			{	
				// проверяем это заголовок или нет
				byte index;
				// A line that exactly matches the name of a FILE_MODE between DEFAULT and MAX
				// switches the section. The index is a byte, so MAX must stay below 256.
				for(index=(byte)(FILE_MODE.DEFAULT + 1); index<(byte)FILE_MODE.MAX; index++)
				{
					if(str == ((FILE_MODE)index).ToString())
					{
						fileMode = (FILE_MODE)index;
						// A FOG header alone already turns fog on with value 1. A following data
						// line overrides it.
						if (fileMode == FILE_MODE.FOG)
							fog = 1;
						break;				
					}
				}
				
				// The loop ran to MAX, so this is a data line for the current section. Lines
				// before the first header stay in DEFAULT and are ignored.
				if(index == (byte)FILE_MODE.MAX)
				{
					string[] s = str.Split("//".ToCharArray())[0].Split(" ".ToCharArray());
					string s0 = s[0];
					
					switch(fileMode) 
					{
					case FILE_MODE.PLANTS:
						for(byte i=0; i<3; i++)
						{
							if (s.Length > i)
								plants[i] = (PLANT_TYPE) StringExt.EnumParse<PLANT_TYPE>(s[i]);
							else
								plants[i] = PLANT_TYPE.NONE;								
						}
						break;
					case FILE_MODE.BONUS_CHANCES:
						bonusChanses = new BonusChanses(str);
						break;						
					case FILE_MODE.SHELF_POSITIONS:
						shelfPositionsAL.Add(new ShelfPosition(str));
						break;						
					case FILE_MODE.DESCENT_PARAMETER:
						descentParameter = new DescentParameter(str);
						break;
					case FILE_MODE.KAMIKAZE_PARAMETER:
						kamikazeParameter = new KamikazeParameter(str);
						break;
					case FILE_MODE.GOOD_PILOT_PARAMETER:
						goodPilotParameter = new GoodPilotParameter (str);
						break;						
					case FILE_MODE.CARROT_PARAMETER:
						// The whole line is parsed, not the first token.
						carrotKillCount = int.Parse (str);
						break;
					case FILE_MODE.ENEMY_APPEARANCE:
						enemyAppearancesAL.Add(new EnemyAppearance(str));
						break;
					case FILE_MODE.ENEMY_LOOP_APPEARANCE:
						enemyLoopAppearancesAL.Add(new EnemyAppearance(str));
						break;						
					case FILE_MODE.BOSS_TYPE:
						bossType = (BOSS_TYPE) StringExt.EnumParse<BOSS_TYPE>(s0);
						break;
					case FILE_MODE.FROG:
						frogParameter = new FrogParameter (str);
						break;
					case FILE_MODE.FOG:
						fog = int.Parse (str);
						break;
					case FILE_MODE.BOX_POINTS:
						boxPoints = float.Parse(str, CultureInfo.InvariantCulture);
						break;
					} // end switch
				}
			} // end if(str.Length > 0)
		} // end foreach
		
		shelfPositions = (ShelfPosition[])shelfPositionsAL.ToArray(typeof(ShelfPosition));
		enemyAppearances = (EnemyAppearance[])enemyAppearancesAL.ToArray (typeof(EnemyAppearance));
		// Loop appearances are kept only when a boss type was read.
		enemyLoopAppearances = (bossType != BOSS_TYPE.NONE) ? (EnemyAppearance[])enemyLoopAppearancesAL.ToArray (typeof(EnemyAppearance)) : new EnemyAppearance[0];

		// A level with a boss or scheduled enemies has its totalCount cleared. Otherwise the coin
		// counts are cleared, so only one of the two stays in use.
		if (bossType != BOSS_TYPE.NONE || enemyAppearances.Length > 0)
			bonusChanses.totalCount = 0;
		else
		{
			bonusChanses.coinSilverCount = 0;
			bonusChanses.coinGoldCount = 0;
		}
	}

}
