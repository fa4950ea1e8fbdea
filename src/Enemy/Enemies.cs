/*
 * Runs one level's enemy schedule from a single scene instance that the static methods reach
 * through _this. StartLevel resets the timers and counters from GameLogic, spawns the boss and the
 * optional secret boxes, and sends the wave timeline to the interface. Update then advances the
 * timers on each unpaused frame, and UpdateDefault spawns scheduled and looping enemies, good
 * pilots, barons and frogs, then reports progress. Spawned objects are parented under this
 * transform, so the next StartLevel can destroy them. Carrot kills and arrivals end the level
 * through KillCarrot and ReachCarrot.
 */
using System.Collections;
using UnityEngine;


public class Enemies : MonoBehaviour
{
	/// <summary>
	/// Instantiated by UpdateDefault when the frog timer fires and fewer than frogCount frogs are
	/// alive.
	/// </summary>
	public Frog frogPrefab = null;
	public FlyAmmo flyAmmoPrefab = null;

	/// <summary>
	/// Seconds of unpaused level time, compared against _appearanceTime to release schedule
	/// entries.
	/// </summary>
	private float _time;
	/// <summary>
	/// Countdowns: when one drops below zero its helper spawns and the timer reloads at random
	/// between its min and max.
	/// </summary>
	private float _timePilot;
	private float _timeBaron;
	private float _timeFrog;
	/// <summary>
	/// Time at which the next schedule entry is released: the running sum of deltaTime over the
	/// entries already taken.
	/// </summary>
	private float _appearanceTime;
	private int _currentAppearanceEnemy;
	private int _currentAppearanceLoopEnemy;
	private int _carrotKillCount;
	private bool _isGoodPilot;
	/// <summary>
	/// Passed as true to the first good pilot or baron spawned after StartLevel, then false to
	/// every later one.
	/// </summary>
	private bool _wasntFirstGoodPilot = true;
	private bool _isGoodBaron;
	private bool _isFrog;
	private BaseEnemy _boss;
	/// <summary>
	/// Sum of every entry's deltaTime, used as the divisor for time-based progress.
	/// </summary>
	private float levelTime;

	public void Awake()
	{
		// Registers the instance that every static method dereferences.
		_this = this;
	}

	public void OnDestroy()
	{
		_this = null;
	}

	public static Transform GetTransform()
	{
		Transform result = null;
		if(_this != null)
		{
			result = _this.transform;
		}
		return result;
	}

	public AudioClip[] sounds = null;

	/// <summary>
	/// Countdown to the next random ambient clip. StartLevel sets it to 0, so the first clip plays
	/// as soon as the source is idle.
	/// </summary>
	private float _soundTime = 5.0f;
	// Update is called once per frame
	public void Update () 
	{
		// While paused or ended, no timer advances, so the countdowns resume where they stopped.
		if(GameLogic.isPause)
		{
			return;
		}
		if(GameLogic.isEnd)
		{
			return;
		}
		_time += Time.deltaTime;
		_timePilot -= Time.deltaTime;
		_timeBaron -= Time.deltaTime;
		_soundTime -= Time.deltaTime;
		_timeFrog -= Time.deltaTime;
		UpdateDefault();
	}

	public static void ApplyDamageBoss(float value)
	{
		// Only boss types that StartLevel instantiates as DefaultBoss are forwarded. NONE has no
		// boss, and DYSON's boss is spawned later through NewEnemy.
		if(GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON)
		{
			((DefaultBoss)_this._boss).ApplyDamageBoss(value);
		}
	}

	public Transform secretBoxes = null;
	private int _carrotCount = 0;
	private EnemyAppearance _currentEnemyAppearance;
	public static void StartLevel()
	{
		if(_this == null)
		{
			return;
		}
		// Reset to full value here. UpdateDefault halves it when the main schedule completes and
		// on each wrap of the loop schedule.
		pointsMul = 1.0f;
		// Clears the previous level's enemies, boss, boxes and helpers, all of which were parented
		// here.
		foreach(Transform tr in _this.transform)
		{
			Destroy	(tr.gameObject);
		}
		_this._time = 0;
		_this._timePilot = 0;
		// The first baron arrives at a random time in [min, max]. For example, min 20, max 40 and
		// Random.value 0.5 give 30 s. The pilot timer is 0, so the first pilot appears on the
		// first frame.
		_this._timeBaron = Random.value * (GameLogic.goodPilotParameter.baronMaxTime - GameLogic.goodPilotParameter.baronMinTime) + GameLogic.goodPilotParameter.baronMinTime;
		// A max time of zero or less turns that helper off for the level.
		_this._isGoodPilot = GameLogic.goodPilotParameter.pilotMaxTime > 0;
		_this._isGoodBaron = GameLogic.goodPilotParameter.baronMaxTime > 0;
		_this._wasntFirstGoodPilot = true;

		_this._timeFrog = Random.value * (GameLogic.frogParameter.frogMaxTime - GameLogic.frogParameter.frogMinTime) + GameLogic.frogParameter.frogMinTime;
		_this._isFrog = GameLogic.frogParameter.frogCount > 0 && GameLogic.frogParameter.frogMaxTime > 0f;

		_this._soundTime = 0;
		_this._appearanceTime = 0;
		_this._currentAppearanceEnemy = 0;
		_this._currentAppearanceLoopEnemy = 0;
		_this._currentEnemyAppearance = null;
		_this._carrotKillCount = GameLogic.carrotKillCount;
		// DYSON gets no boss here. Its boss is spawned by UpdateDefault once the main schedule is
		// exhausted.
		switch(GameLogic.bossType)
		{
			case BOSS_TYPE.NONE:
				_this._boss = null;
				break;
			case BOSS_TYPE.DEFAULT:
				_this._boss = (DefaultBoss)Instantiate(Prefabs.bossPrefabs[1]);
				break;
			case BOSS_TYPE.ZOMBOPOLEON:
				_this._boss = (DefaultBoss)Instantiate(Prefabs.bossPrefabs[3]);
				break;
			case BOSS_TYPE.DYSON:
				_this._boss = null;
				break;
			case BOSS_TYPE.KING:
				_this._boss = (DefaultBoss)Instantiate(Prefabs.bossPrefabs[4]);
				break;
			case BOSS_TYPE.DRACULA:
				_this._boss = (DefaultBoss)Instantiate(Prefabs.bossPrefabs[5]);
				break;
			default:
				_this._boss = (DefaultBoss)Instantiate(Prefabs.bossPrefabs[2]);
				break;
		}
		if(GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON)
		{
			// Parenting the boss lets the child sweep in the next StartLevel destroy it.
			_this._boss.transform.parent = _this.transform;
		}
		if(AllLevels.WasBoughtSecret())
		{
			Transform boxes = (Transform)Instantiate(_this.secretBoxes);
			boxes.parent = _this.transform;
			boxes.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
			boxes.position = new Vector3(PathClass.XToCellCenterX(10.75f), PathClass.YToCellBottomY(4f), 0.6f);
		}
		_this.levelTime = 0f;
		// Cumulative times of WAVE entries, with the total level time appended last. Deltas 5, 10
		// (WAVE) and 5 give [15, 20].
		ArrayList waveTimes = new ArrayList();
		foreach(EnemyAppearance ea in GameLogic.enemyAppearances)
		{
			_this.levelTime += ea.deltaTime;
			if(ea.enemyType == ENEMY_TYPE.WAVE)
			{
				 waveTimes.Add(_this.levelTime);
			}
		}
		waveTimes.Add(_this.levelTime);
		((InterfaceAPvDZ)InputManager.Interface).Init ((float[])waveTimes.ToArray(typeof(float)));
		// StartWin disables the component, so each level must re-enable it.
		_this.enabled = true;
		_this._carrotCount = 0;
		// Carrots are counted only when a kill limit is set. Otherwise _carrotCount stays 0.
		if(GameLogic.carrotKillCount > 0)
		{
			foreach(EnemyAppearance ea in GameLogic.enemyAppearances)
			{
				if(ea.enemyType == ENEMY_TYPE.CARROT)
				{
					_this._carrotCount ++;
				}
			}
		}
	}

	public UnityEngine.Animation attack = null;

	private BaseEnemy NewEnemy(ENEMY_TYPE type)
	{
		return NewEnemy(type, true);
	}

    /// <summary>
    /// Copied onto each enemy at spawn, so halving it affects only enemies spawned afterwards.
    /// </summary>
    public static float pointsMul = 1f;
	private BaseEnemy NewEnemy(ENEMY_TYPE type, bool notDescent)
	{
		 // WAVE entries spawn nothing. They play the attack animation and sound 8 and return null,
		 // so callers skip Appearance.
		 if(type == ENEMY_TYPE.WAVE)
		{
			attack.Play();
			_this.audio.clip = _this.sounds[8];
			_this.audio.Play();
			return null;
		}
		BaseEnemy enemy = null;
		// Every bird type shares the BIRD_ROSE prefab. _id is the offset from BIRD_ROSE, so the
		// type right after it gets 1.
		if(type >= ENEMY_TYPE.BIRD_ROSE && type <= ENEMY_TYPE.BIRD_RED)
		{
			enemy = (BaseEnemy)Instantiate(Prefabs.enemyPrefabs[(int)ENEMY_TYPE.BIRD_ROSE]);
			((AeroEnemy)enemy)._id = (int)type - (int)ENEMY_TYPE.BIRD_ROSE;

		}else if(type == ENEMY_TYPE.CARROT_BOMBER)
		{
			enemy = (BaseEnemy)Instantiate(Prefabs.enemyPrefabs[(int)ENEMY_TYPE.CARROT_BOMBER]);
		}else
		{
			enemy = (BaseEnemy)Instantiate(Prefabs.enemyPrefabs[(int)type]);
		}
		enemy.transform.parent = transform;
		enemy.pointsMul = pointsMul;
		if(notDescent)
		{
			// Scheduled spawns call ViewEnemyMagic. DescentEnemy passes false and skips it.
			GameLogic.ViewEnemyMagic();
		}
		return enemy;
	}

	public static void Untouchable()
	{
		if(_this == null)
		{
			return;
		}
		_this.audio.clip = _this.sounds[7];
		_this.audio.Play();
	}

	private void UpdateDefault()
	{
		// Picks a clip from the first seven sounds and schedules the next one 10 to 15 s later.
		if(_soundTime <= 0 && !audio.isPlaying)
		{
			_soundTime = Random.value * 5 + 10;
			audio.clip = sounds[(int)(Random.value * 7)];
			// For the level numbers listed below the timer still reloads, but no clip is played.
			int lvl = GameLogic.curentLocationNumber * 15 + GameLogic.curentLevelNumber + 1;
			if(lvl != 13 && lvl != 29 && lvl != 34 && lvl != 42)
			audio.Play();
		}

		if(_currentAppearanceEnemy >= GameLogic.enemyAppearances.Length)
		{
			if(_boss == null && GameLogic.bossType == BOSS_TYPE.DYSON)
			{
				_boss = NewEnemy(ENEMY_TYPE.BOSS_DYSON);
				_boss.Appearance();
			}
			if(GameLogic.enemyLoopAppearances != null && GameLogic.enemyLoopAppearances.Length > 0)
			{
				// The while loop catches up several entries in one frame when their deltas are
				// small or zero.
				while(_time >= _appearanceTime)
				{
					EnemyAppearance ea = GameLogic.enemyLoopAppearances[_currentAppearanceLoopEnemy ++];
					// The wrap is detected as the last entry is taken, so that entry already
					// spawns with the halved multiplier.
					if(_currentAppearanceLoopEnemy >= GameLogic.enemyLoopAppearances.Length)
					{
						_currentAppearanceLoopEnemy = 0;
						pointsMul *= 0.5f;
					}
					_appearanceTime += ea.deltaTime;
					BaseEnemy enemy = NewEnemy(ea.enemyType);
					if(enemy != null)
						enemy.Appearance();
					if(ea.enemyType == ENEMY_TYPE.PILOT || ea.enemyType == ENEMY_TYPE.RED_BARON)
					{
						if(GameLogic.bossType != BOSS_TYPE.NONE)
						{
							Captain.AirHelp();
						}
					}
				}
			}else
				if(BaseEnemy.all.Count - PlateEnemy.all.Count <= 0 && GameLogic.bonusChanses.totalCount <= 0)
			{

				// With no loop entries, the level ends once only plate enemies remain and no bonus
				// chances are left. It is won if there is no box target or the target is met.
				GameLogic.GameOver(GameLogic.boxPoints <= 0f || GameLogic.currentBoxPoints >= GameLogic.boxPoints);
			}
		}else
		{
			// When the current entry has a bossHealth threshold, the next entry is released as
			// soon as the boss's health fraction falls below it. For example, threshold 0.5 and
			// health 40 of 100 give 0.4, so it is released now.
			if(GameLogic.bossType != BOSS_TYPE.NONE &&_currentEnemyAppearance != null && _currentEnemyAppearance.bossHealth > 0 &&
			   (_boss == null || _boss.health/_boss.healthMax < _currentEnemyAppearance.bossHealth))
			{
				_time = _appearanceTime;
			}
			// Holds _time 0.1 s short of the next spawn until the non-plate enemy count drops to
			// the allowed number (0 with a boss, 1 without), then releases it.
			if(_currentEnemyAppearance != null && _currentEnemyAppearance.waitForDeath)
			{
				if(BaseEnemy.all.Count - PlateEnemy.all.Count <= (GameLogic.bossType != BOSS_TYPE.NONE? 0 : 1))
				{
					_time = _appearanceTime;
				}else
				{
					_time = _appearanceTime - 0.1f;
				}
			}
			while(_time >= _appearanceTime && _currentAppearanceEnemy < GameLogic.enemyAppearances.Length)
			{
				// Before a boss-health entry is replaced, the boss is told HaveProblem.
				if(_currentEnemyAppearance != null && _currentEnemyAppearance.bossHealth > 0 && 
				   GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON)
				{
					((DefaultBoss)_this._boss).HaveProblem();
				}
				_currentEnemyAppearance = GameLogic.enemyAppearances[_currentAppearanceEnemy ++];
				_appearanceTime += _currentEnemyAppearance.deltaTime;
				BaseEnemy enemy = NewEnemy(_currentEnemyAppearance.enemyType);
				if(enemy != null)
					enemy.Appearance();
				if(_currentEnemyAppearance.enemyType == ENEMY_TYPE.PILOT || _currentEnemyAppearance.enemyType == ENEMY_TYPE.RED_BARON)
				{
					if(GameLogic.bossType != BOSS_TYPE.NONE)
					{
						Captain.AirHelp();
					}
				}
			}

			// This branch is entered only while entries remain, so the halving happens once, on
			// the frame the schedule completes.
			if(_currentAppearanceEnemy >= GameLogic.enemyAppearances.Length)
			{
				pointsMul *= 0.5f;
			}
		}
		if(_isGoodPilot && _timePilot < 0)
		{
			_timePilot = Random.value * (GameLogic.goodPilotParameter.pilotMaxTime - GameLogic.goodPilotParameter.pilotMinTime) + GameLogic.goodPilotParameter.pilotMinTime;
			GoodPilotBase goodPilot = (GoodPilotBase)Instantiate(Prefabs.goodPilotBase[0]);
			goodPilot.transform.parent = transform;
			goodPilot.Appearance(_wasntFirstGoodPilot);
			_wasntFirstGoodPilot = false;
		}
		if(_isGoodBaron && _timeBaron < 0)
		{
			_timeBaron = Random.value * (GameLogic.goodPilotParameter.baronMaxTime - GameLogic.goodPilotParameter.baronMinTime) + GameLogic.goodPilotParameter.baronMinTime;
			GoodPilotBase goodPilot = (GoodPilotBase)Instantiate(Prefabs.goodPilotBase[1]);
			goodPilot.transform.parent = transform;
			goodPilot.Appearance(_wasntFirstGoodPilot);
			_wasntFirstGoodPilot = false;
		}
		if(_isFrog && _timeFrog < 0)
		{
			_timeFrog = Random.value * (GameLogic.frogParameter.frogMaxTime - GameLogic.frogParameter.frogMinTime) + GameLogic.frogParameter.frogMinTime;

			// The frog timer reloads even when the cap blocks the spawn.
			if(Frog.Count < GameLogic.frogParameter.frogCount)
			{
				Frog frog = (Frog)Instantiate(frogPrefab);
				frog.transform.parent = transform;
				frog.Appearance();
			}
		}
		float progress;

		// Progress is chosen in priority order: box points, then boss health lost, then bonuses
		// collected, then elapsed time. A boss with healthMax 200 and health 150 gives 0.25.
		if(GameLogic.boxPoints > 0)
		{
			progress = GameLogic.currentBoxPoints / GameLogic.boxPoints;
		}else
		if(GameLogic.bossType != BOSS_TYPE.NONE)
		{
			if(_boss != null)
			{
				progress = _boss.healthMax > 0? (_boss.healthMax - _boss.health)/_boss.healthMax: 0;
			}else
			{
				progress = 0;
			}
		}else
		if(GameLogic.bonusChanses.totalCount > 0)
		{
			progress = 1f * Bonuses.count/(GameLogic.bonusChanses.totalCount + AeroBase.all.Count);
		}else
		{
			progress = levelTime > 0? _time/levelTime: 0;
		}
		((InterfaceAPvDZ)InputManager.Interface).SetProgress(progress);
	}

	/// <summary>
	/// Spawns without ViewEnemyMagic, and returns null when no instance exists.
	/// </summary>
	public static BaseEnemy DescentEnemy(ENEMY_TYPE type)
	{
		if(_this == null)
		{
			return null;
		}
		return _this.NewEnemy(type, false);
	}

	static private Enemies _this = null;

	public static void KillCarrot()
	{
		// Each kill uses up one unit of the allowance. Running out loses the level. Otherwise,
		// once no carrots remain, the level is won.
		_this._carrotCount --;
		if(_this._carrotKillCount > 0)
		{
			_this._carrotKillCount --;
			((InterfaceAPvDZ)InputManager.Interface).SetCarrotKillCount(true);
			if(_this._carrotKillCount <= 0)
			{
				GameLogic.GameOver(false);
			}else
			if(_this._carrotCount <= 0)
			{
				GameLogic.GameOver (true);
				StartWin();
			}
		}
	}

	public static void ReachCarrot()
	{
		((InterfaceAPvDZ)InputManager.Interface).SetCarrotKillCount(false);
		// Each carrot that arrives lowers the remaining count, and the level is won when it
		// reaches zero.
		if(-- _this._carrotCount <= 0)
		{
			GameLogic.GameOver(true);
			StartWin();
		}
	}

	public static void StartWin()
	{
		// Deals 10000 damage to each registered enemy, then disables the component so scheduling
		// stops.
		foreach(BaseEnemy enemy in BaseEnemy.all)
		{
			enemy.ApplyDamage(10000);
		}
		_this.enabled = false;
	}
}
