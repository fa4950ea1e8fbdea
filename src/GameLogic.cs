/*
 * Runs one level from setup to result screen. PreStartLevel loads the saved location and level,
 * resets counters and starts the subsystems in the START_LEVEL phase, and StartLevel then switches
 * to PLAY and decides whether first-enemy hints are armed. Update waits in END_LEVEL and then
 * opens a result menu, a loss offer or the final scene. Static members reach the live instance
 * through _this, which Awake sets and OnDestroy clears, and most of them return a default when it
 * is null. Level and location progress is stored in PlayerPrefs.
 */
using UnityEngine;

public partial class GameLogic : MonoBehaviour
{

	/// <summary>
	/// Current phase. Update only does work in END_LEVEL, and isPause, isLose and isEnd are all
	/// derived from this value.
	/// </summary>
	private GAME_PHASE	_phase;
	
	public PlantControl	plants;
	public AllLevels allLevels;
	public GameLevel curentLevel;
	
	/// <summary>
	/// The level-number key has the location number appended, so each location keeps its own
	/// counter: location 2 reads this prefix followed by "2".
	/// </summary>
	private static string _curentLevelNumberKey = "am_apvdz_curentLevelNumber";
	private static string _curentLocationNumberKey = "am_apvdz_curentLocationNumber";
	
	/// <summary>
	/// Reads the saved level for any location without switching to it, and returns 0 when nothing
	/// has been saved.
	/// </summary>
	public static int GetCurentLevelNumber( int locationNumber) { return PlayerPrefs.GetInt(_curentLevelNumberKey + locationNumber.ToString(), 0); }
	/// <summary>
	/// The key is built from curentLocationNumber at the moment of the call, so setting the
	/// location first changes which level counter this reads and writes.
	/// </summary>
	public static int curentLevelNumber { get { return PlayerPrefs.GetInt(_curentLevelNumberKey + curentLocationNumber.ToString(), 0); } set { PlayerPrefs.SetInt(_curentLevelNumberKey + curentLocationNumber.ToString(), value);  } }
	public static int curentLocationNumber { get { return PlayerPrefs.GetInt(_curentLocationNumberKey, 0); } set { PlayerPrefs.SetInt(_curentLocationNumberKey, value); } }
	
	private static GameLogic	_this=null;
	
	private float _time=0.0f;
	public static bool _wasLoser = false;//false - был выигрыш, true - был проигрыш
	
	public FogAnim fog;
	
	/// <summary>
	/// This must run before any static member is used. PreStartLevel dereferences _this without a
	/// null check.
	/// </summary>
	public void Awake()
	{ 
		_this = this; 
	}
	
	/// <summary>
	/// Clearing the reference lets the static accessors fall back to their defaults after the scene
	/// unloads, instead of touching a destroyed object.
	/// </summary>
	public void OnDestroy()
	{
		_this = null;
	}
	
	public void Start()
	{
		PreStartLevel();
	}
	
	public void Update()
	{
		switch( _phase)
		{			
		case GAME_PHASE.MENU:
			break;
			
		case GAME_PHASE.START_LEVEL:
			break;
				
		case GAME_PHASE.PLAY:
			break;
			
		case GAME_PHASE.PAUSE:
			break;
			
		case GAME_PHASE.END_LEVEL:
			// _time is reset to 0 by PreStartLevel. Color.black has alpha 1, so scaling it by
			// _time*0.25 brings alpha to 1 at 4 seconds, which matches the threshold below.
			_time += Time.deltaTime;
			if( curentLocationNumber > 2 && _win)
			{
				(InputManager.Interface as InterfaceAPvDZ).fadeMenu.SetColor(Color.black * _time * 0.25f);
			}
			
			if( _time > 4.0f)
			{
				// Leaving END_LEVEL at once makes this block run only one time per level end.
				_phase = GAME_PHASE.MENU;
				_wasLoser = false;
				if( curentLocationNumber > 2 && _win)
				{
					Application.LoadLevelAsync( "05_final");
				}else
				{
					// The loss offer needs a loss, a location past the first or a level index
					// above 7, an odd lose count of at least 3, and no STREAM or FERTILIZER owned.
					// A _loseCount of 4 fails and 5 passes. When it fires, it grants one of each
					// and opens the buy menu.
					if(!_win && 
						(curentLocationNumber > 0 || curentLevelNumber > 7) && 
						APvDZ_Progress._loseCount >= 3 && APvDZ_Progress._loseCount % 2 == 1 && Upgrade.GetSpec((int)SPEC_TYPE.STREAM) <= 0 && Upgrade.GetSpec((int)SPEC_TYPE.FERTILIZER) <= 0){
						Upgrade.AddSpec((int)SPEC_TYPE.FERTILIZER, 1);
						Upgrade.AddSpec((int)SPEC_TYPE.STREAM, 1);
						IF_Interface.Click(IF_ACTION.START, (int)IF_MENU_ID.MENU_START_LOSSE);
						IF_Menu.Activate(IF_MENU_ID.MENU_BUY, !_win);
						FlurryBinding.LogEvent("Loser_window");
						_wasLoser = true;
					}else if(APvDZ_Progress.newAchievements.Count <= 0)
					{
						IF_Menu.Activate( _win?(AllLevels.WasWinSecret()? IF_MENU_ID.MENU_START_WIN_SECRET: IF_MENU_ID.MENU_START_WIN): IF_MENU_ID.MENU_START_LOSSE);
						if (_win && curentLevelNumber == APvDZ_Platform.review_level_number && !AllLevels.WasWinSecret())
							Review_APvDZ.Leave();
					}else
					{
						IF_Menu.DeactivateAll();
						IF_Interface.Click(IF_ACTION.START, _win? AllLevels.WasWinSecret()?(int)IF_MENU_ID.MENU_START_WIN_SECRET:(int)IF_MENU_ID.MENU_START_WIN:(int)IF_MENU_ID.MENU_START_LOSSE);
						(InputManager.Interface as InterfaceAPvDZ).ShowGotAchievement();
					}
				}
			} 
			break;
		}
	}

	/// <summary>
	/// True with no instance, and in START_LEVEL and PAUSE. False in PLAY, END_LEVEL and MENU, so
	/// the end screens do not count as paused.
	/// </summary>
	public static bool isPause { get { return _this == null ? true : (_this._phase != GAME_PHASE.PLAY && !(_this._phase == GAME_PHASE.END_LEVEL || _this._phase == GAME_PHASE.MENU)); } }
	public static bool isStartingLevel { get { return _this == null ? true : (_this._phase == GAME_PHASE.START_LEVEL); } }
	/// <summary>
	/// A loss is reported only once the level has ended, in END_LEVEL or MENU, and _win is false.
	/// </summary>
	public static bool isLose { get { return _this == null ? false : ((_this._phase == GAME_PHASE.END_LEVEL || _this._phase == GAME_PHASE.MENU) && !_this._win); } }
	public static bool isEnd { get { return _this == null ? false : (_this._phase == GAME_PHASE.END_LEVEL || _this._phase == GAME_PHASE.MENU); } }
	
	/// <summary>
	/// Only PLAY moves to PAUSE. Calls made during START_LEVEL or the end phases change nothing.
	/// </summary>
	public static void Pause()
	{
		if( _this != null)
		{
			if( _this._phase == GAME_PHASE.PLAY)
			{
				_this._phase = GAME_PHASE.PAUSE;
			}
		}
	}
	
	public static void UnPause()
	{
		if( _this != null)
		{
			if( _this._phase == GAME_PHASE.PAUSE)
			{
				_this._phase = GAME_PHASE.PLAY;
			}
		}
	}
	
	/// <summary>
	/// isPause is true in START_LEVEL, but UnPause only acts on PAUSE, so toggling before
	/// StartLevel has no effect.
	/// </summary>
	public static void TogglePause()
	{
		if( _this != null)
		{
			if(isPause) UnPause(); else Pause();
		}
	}
	
	/// <summary>
	/// Has no null check on _this. It leaves the phase at START_LEVEL, and StartLevel is what moves
	/// it to PLAY.
	/// </summary>
	public static void PreStartLevel()
	{
		APvDZ_Progress.ResetParamAll();
		_this.curentLevel = new GameLevel();
		// Level text is looked up as allLevels[location][level]. When a secret was bought, the
		// secret text is parsed into the same GameLevel afterwards.
		_this.curentLevel.FromString(_this.allLevels[curentLocationNumber][curentLevelNumber].text);
		if (AllLevels.WasBoughtSecret())
		{
			_this.curentLevel.FromString(_this.allLevels.secret[curentLocationNumber][curentLevelNumber].text);
			CarrotBox.Reset();
		}
		
		IF_Menu.DeactivateAll();
		
		// The label is either the secret title or the first line of the header followed by
		// one-based location and level: location 0, level 4 gives header + "1-5".
		string __levelNumber = AllLevels.WasBoughtSecret() ? LocalizedTexts.values[(int)TEXT_ID.SECRET].values[(int)Localization_APvDZ.language]: LocalizedTexts.values[(int)TEXT_ID.WIN_LOSE_HEADER].values[(int)Localization_APvDZ.language].Split( '\n')[0] + (curentLocationNumber + 1).ToString() + '-' + (curentLevelNumber + 1).ToString();
		APvDZ_Progress.CalculateComplexity();
		foreach( IF_Text __label in (InputManager.Interface as InterfaceAPvDZ).levelNumber)
			__label.SetText( __levelNumber);
		
		// shelfTextures needs one entry for each location index in use.
		_this.shelfMaterial.mainTexture = _this.shelfTextures[curentLocationNumber];
		
		_this.plants.StartLevel( _this.curentLevel.plants);
		
		// Bonus chances are normalized before the enemy and bonus systems start reading them.
		_this.curentLevel.bonusChanses.Normalize();
		PathClass.Generate();
		UnPause();
		
		Enemies.StartLevel();Bonuses.StartLevel();Fertilizer.Init();
		(InputManager.Interface as InterfaceAPvDZ).SetBoss( bossType);

		// The score counters are reset after the subsystems start, so every level begins at zero.
		_this._levelPoints = 0;
		_this._levelCoins = 0;
		_this._coinsCoins = 0;
		_this._phase = GAME_PHASE.START_LEVEL;
		_this._time = 0;
		_this._boxPoints = 0;
		
		_this.fog.Show( _this.curentLevel.fog);
	}
	
	/// <summary>
	/// Builds a global index from the location and level, assuming 15 levels per location: location
	/// 1, level 10 gives 26. The listed indices arm the hints by clearing wasShowFirstEnemy. Level
	/// 14 stays armed only while the player has no points, and secret levels are always disarmed at
	/// the end.
	/// </summary>
	public static void StartLevel()
	{	
		_this._phase = GAME_PHASE.PLAY;
		IF_Menu.Activate(IF_MENU_ID.MENU_INTERFACE);
		
		_this.wasShowFirstEnemy = true;
		// The counter is reset here because ViewEnemy and ViewEnemyMagic use it to time their
		// hints.
		_this.wasShowFirstEnemyNumber = 0;
		switch( curentLocationNumber * 15+curentLevelNumber+1)
		{
		case 1:
			_this.wasShowFirstEnemy = false;
			break;
		case 3:
			_this.wasShowFirstEnemy = false;
			break;
		case 5:
			_this.wasShowFirstEnemy = false;
			break;
		case 11:
			_this.wasShowFirstEnemy = false;
			break;
		case 12:
			_this.wasShowFirstEnemy = false;
			break;
		case 9:
			_this.wasShowFirstEnemy = false;
			break;
		case 24:
			_this.wasShowFirstEnemy = false;
			break;
		case 26:
			_this.wasShowFirstEnemy = false;
			break;
		case 27:
			_this.wasShowFirstEnemy = false;
			break;
		case 28:
			_this.wasShowFirstEnemy = false;
			break;
		case 34:
			_this.wasShowFirstEnemy = false;
			break;
		case 6:
			_this.wasShowFirstEnemy = false;
			break;
		case 8:
			_this.wasShowFirstEnemy = false;
			break;
		case 14:
			_this.wasShowFirstEnemy = APvDZ_Progress.GetLevelPoints() > 0;
			break;
		case 4:
			_this.wasShowFirstEnemy = false;
			break;
			
		}
		
		foreach( SpecialButton __specialButton in (InputManager.Interface as InterfaceAPvDZ).specButton)
		    __specialButton.StartLevel();
		
		_this.wasShowFirstEnemy = _this.wasShowFirstEnemy || AllLevels.WasBoughtSecret();
	}
	
	
	/// <summary>
	/// These accessors read curentLevel, so their values are only meaningful after PreStartLevel.
	/// They return null, 0 or NONE when there is no instance.
	/// </summary>
	public static BonusChanses bonusChanses{ get { return _this==null? null: _this.curentLevel.bonusChanses; } }
	public static DescentParameter descentParameter{ get { return _this==null? null: _this.curentLevel.descentParameter; } }
	public static KamikazeParameter kamikazeParameter{ get { return _this==null? null: _this.curentLevel.kamikazeParameter; } }
	public static GoodPilotParameter goodPilotParameter{ get { return _this==null? null: _this.curentLevel.goodPilotParameter; } }
	public static int carrotKillCount { get { return _this==null? 0: _this.curentLevel.carrotKillCount; } }
    public static EnemyAppearance[] enemyAppearances{ get { return _this==null? null: _this.curentLevel.enemyAppearances; } }
    /// <summary>
    /// Loop appearances are given only when the level has a boss.
    /// </summary>
    public static EnemyAppearance[] enemyLoopAppearances{ get { return _this==null? null: bossType == BOSS_TYPE.NONE ? null : _this.curentLevel.enemyLoopAppearances; } }
    public static BOSS_TYPE bossType { get { return _this == null ? BOSS_TYPE.NONE : _this.curentLevel.bossType; } }
	
	public static ShelfPosition[] shelfPositions{ get { return _this==null? null: _this.curentLevel.shelfPositions; } }
	public static FrogParameter frogParameter{ get { return _this==null? null: _this.curentLevel.frogParameter; } }

	public Texture[] shelfTextures;
	public Material shelfMaterial;
	
	/// <summary>
	/// Progress toward curentLevel.boxPoints. AddBoxPoints keeps it from going below zero.
	/// </summary>
	private float _boxPoints = 0;
	private bool _win = false;
	
	private int _levelPoints = 0;
	private int _levelCoins = 0;
	
	private int _coinsCoins = 0;
	
    private bool wasShowFirstEnemy = false;
    private int wasShowFirstEnemyNumber = 0;
	
	public static float currentBoxPoints{ get { return _this==null? 0: _this._boxPoints; } }
	public static float boxPoints{ get { return _this==null? 0: _this.curentLevel.boxPoints; } }
	
	/// <summary>
	/// Adds value, clamps at 0 from below, and wins the level once the target is reached. With a
	/// target of 100, 95 + 10 = 105 calls GameOver(true) and fills the progress bar.
	/// </summary>
	public static void AddBoxPoints( float value)
	{
		if( _this != null)
		{
			_this._boxPoints += value;
			if( _this._boxPoints <= 0)
			{
				_this._boxPoints = 0;
			}else if( _this._boxPoints >= GameLogic.boxPoints)
			{
				GameOver(true);
				(InputManager.Interface as InterfaceAPvDZ).SetProgress(1);
			}
		}
	}
	
	public static void AfterUpgrade()
	{
		if( _this == null) return;
		_this.plants.AfterUpgrade();
	}
	
	public static void AddPoints( int value)
	{
		if( _this == null) return;
		_this._levelPoints += value;
	}
	
	/// <summary>
	/// Each bonus type adds 20 level points. Coins go to _coinsCoins (silver 10, gold 50), not to
	/// _levelCoins.
	/// </summary>
	public static void TakeBonus( BONUS_TYPE type)
	{
		if( _this == null) return;
		
		_this._levelPoints += 20;
		switch( type)
		{
		case BONUS_TYPE.RELOAD:
			Bonuses.Reload();
			break;
		case BONUS_TYPE.HEALTH:
			Fertilizer.RestoreHealth();
			break;
		case BONUS_TYPE.FROZE:
			BaseEnemy.FreezeAll();
			break;
		case BONUS_TYPE.SLOW:
			BaseEnemy.SlowdownAll();
			break;
		case BONUS_TYPE.POISON:
			BaseEnemy.PoisonAll();
			break;
		case BONUS_TYPE.COIN_SILVER:
			_this._coinsCoins += 10;
			break;
		case BONUS_TYPE.COIN_GOLD:
			_this._coinsCoins += 50;
			break;
		case BONUS_TYPE.EARTHQUAKE:
			Bonuses.canShake = true;
			(InputManager.Interface as InterfaceAPvDZ).earthQuake.SetDisable(false);
			break;
		}
	}
	
	public static void Quake() 
	{
		if( _this != null)
		{
			_this.plants.Quake();
		}
	}
	
	public static void Annihilation() 
	{
		if( _this != null)
		{
			_this.plants.Annihilation();
		}
	}
	public static void Earthquake() 
	{
		if( _this != null)
		{
			_this.plants.Earthquake();
		}
	}
	
	/// <summary>
	/// In PLAY this behaves like pressing stop and opens the pause menu. The pause flag is not
	/// checked.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (_phase == GAME_PHASE.PLAY)
		{
			IF_Interface.Click(IF_ACTION.STOP, 0);
			IF_Menu.Activate(IF_MENU_ID.MENU_PAUSE);
		}
	}

	/// <summary>
	/// The focus flag is ignored, so any focus change during PLAY opens the pause menu.
	/// </summary>
	public void OnApplicationFocus(bool focus)
	{
		if (_phase == GAME_PHASE.PLAY)
		{	
			IF_Interface.Click(IF_ACTION.STOP, 0);
			IF_Menu.Activate(IF_MENU_ID.MENU_PAUSE);
		}
	}
	
    /// <summary>
    /// Acts only on global levels 8 and 14 and counts each call. On level 8 the first call shows
    /// hint 11, and hints stay armed only while the player has no points. On call 15 (level 8) or
    /// call 20 (level 14), a pointless player gets an extra charge on spec button 1 or 2 and the
    /// game pauses. Hints are then disarmed. It returns true only when hint 11 was shown.
    /// </summary>
    public static bool ViewEnemyMagic()
    {

        if (!_this.wasShowFirstEnemy)
        {
			int __kLevel = curentLocationNumber * 15 + curentLevelNumber + 1;
            if (__kLevel != 8 && __kLevel != 14)
                return false;
            _this.wasShowFirstEnemyNumber ++;
            int i = -1;
            switch (__kLevel)
            {
            case 8:
                if (_this.wasShowFirstEnemyNumber == 1)
                {
                    i = 11;
                    _this.wasShowFirstEnemy = APvDZ_Progress.GetLevelPoints() != 0;
                }
                if (_this.wasShowFirstEnemyNumber == 15)
                {
                    if (APvDZ_Progress.GetLevelPoints() <= 0)
                    {
                        (InputManager.Interface as InterfaceAPvDZ).specButton[1].AddExtra();
                        GameLogic.Pause();
                    }
                    _this.wasShowFirstEnemy = true;
                }
                break;
            case 14:
                if(_this.wasShowFirstEnemyNumber == 20)
                {
                    if (APvDZ_Progress.GetLevelPoints() <= 0)
                    {
                        (InputManager.Interface as InterfaceAPvDZ).specButton[2].AddExtra();
                        GameLogic.Pause();
                    }
                    _this.wasShowFirstEnemy = true;
                }
                break;
            }
            if (i >= 0)
            {
                (InputManager.Interface as InterfaceAPvDZ).SetHint(i);
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Handles every armed level except 8 and 14, and never runs on secret levels. The level index
	/// and enemy type choose a hint id. Levels 1, 3 and 5 show their hint for any type. It returns
	/// true when a hint was shown or the level-9 Kamikaze case fires.
	/// </summary>
	public static bool ViewEnemy( System.Type enemyType)
	{
		if(!_this.wasShowFirstEnemy && !AllLevels.WasBoughtSecret())
		{
			int __kLevel = curentLocationNumber * 15 + curentLevelNumber + 1;
			if( __kLevel == 8 || __kLevel == 14)
				return false;
			_this.wasShowFirstEnemyNumber ++;
			int i = -1;
			switch( __kLevel)
			{
			case 1:	{ i = 0; }	break;
			case 3:	{ i = 1; }	break;
			case 4:	{ if( enemyType == typeof(Carrot)) { i = 12; } } break;
			case 5:	{ i = 2; } break;
			case 11:	{ if( enemyType == typeof(RedBaron)) { i = 3; } }	break;
			case 12:	{ if( enemyType == typeof(Parachute)){ i = 4; }	}	break;
			// On level 9 only the second call with a Kamikaze disarms the hints, and it shows no
			// hint.
			case 9:	{ if( enemyType == typeof(Kamikaze) && _this.wasShowFirstEnemyNumber == 2)
				{
					_this.wasShowFirstEnemy = true;
					return true;
				}
				}	break;
			case 24:	{ if( enemyType == typeof(SturdyFellow)) { i = 6; }	}	break;
			case 26:	{ if( enemyType == typeof(Frog)){ i = 7; }	}	break;
			case 27:	{ if( enemyType == typeof(Bonus)){ i = 10; }	}	break;
			case 28:	{ if( enemyType == typeof(Pyrotechnist)) { i = 8; }					  	}	break;
			case 34:	{ if( enemyType == typeof(AeroEnemy)) { i = 9; }	}	break;
			// On level 6, a player with no points gets an extra charge on spec button 0 and the
			// game pauses. The hints are disarmed and the method returns false.
			case 6:
			{ 
				if( APvDZ_Progress.GetLevelPoints() <= 0)
				{
					(InputManager.Interface as InterfaceAPvDZ).specButton[0].AddExtra();
					GameLogic.Pause();
				}
				_this.wasShowFirstEnemy = true;
				break;
			}
				
			default:break;

			}
			if( i >= 0)
			{
				
				// Showing a hint disarms later hints for this level.
				if( i != 11)
					_this.wasShowFirstEnemy = true;
				
				(InputManager.Interface as InterfaceAPvDZ).SetHint( i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares exact types, so a subclass earns nothing unless it is listed. Points are the table
	/// value times pointsMul, truncated by the int cast: 15 * 1.5 adds 22.
	/// </summary>
	public static void DeathEnemy( System.Type enemyType, float pointsMul)
	{
		if( _this == null) return;
			
		if( enemyType == typeof(Infantry)) { _this._levelPoints += (int)(CONST.KILL_ENEMY[0] * pointsMul);
		}else if( enemyType == typeof(HeavyInfantry)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[1] * pointsMul);
		}else if( enemyType == typeof(Kamikaze)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[2] * pointsMul);
		}else if( enemyType == typeof(Gravedigger)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[3] * pointsMul);
		}else if( enemyType == typeof(SeniorGravedigger)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[4] * pointsMul);
		}else if( enemyType == typeof(Pyrotechnist)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[5] * pointsMul);
		}else if( enemyType == typeof(Jackson)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[6] * pointsMul);
		}else if( enemyType == typeof(PlateEnemy)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[7] * pointsMul);
		}else if( enemyType == typeof(Pilot)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[8] * pointsMul);
		}else if( enemyType == typeof(Elusive)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[9] * pointsMul);
		}else if( enemyType == typeof(Intelligent)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[10] * pointsMul);
		}else if( enemyType == typeof(GorillaEnemy)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[11] * pointsMul);
		}else if( enemyType == typeof(RedBaron)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[12] * pointsMul);
		}else if( enemyType == typeof(SturdyFellow)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[13] * pointsMul);
		}else if( enemyType == typeof(Dracula)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[14] * pointsMul);
		}else if( enemyType == typeof(Dyson)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[15] * pointsMul);
		}else if( enemyType == typeof(Captain)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[16] * pointsMul);
		}else if( enemyType == typeof(Zombopoleon)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[17] * pointsMul);
		}else if( enemyType == typeof(KingBoss)){ _this._levelPoints += (int)(CONST.KILL_ENEMY[18] * pointsMul);
		}else if( enemyType == typeof(CarrotBox) && _this.wasShowFirstEnemy){ _this.wasShowFirstEnemy = false; (InputManager.Interface as InterfaceAPvDZ).SetHint( 12);
		}
		Debug.Log( "DeathEnemy " + enemyType);
	}
	
	public static bool CanAnnihilation() { return (_this == null) ? false : _this.plants.CanAnnihilation(); }
}
