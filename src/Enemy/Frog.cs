/*
 * Implements a frog spawned by Enemies. Appearance starts a phase machine that LateUpdate drives:
 * each phase plays the animation whose index equals the phase, and NextPhase runs when that
 * animation's length elapses. The frog jumps onto a free node, then idles. A press while it idles
 * makes it pick an edible enemy, stretch its tongue to it, pull it in and destroy it, chew, and
 * spit out a Bonus. Otherwise it leaves once its idle count runs out. The static Count, raised in
 * Awake and lowered in OnDestroy, caps how many frogs Enemies spawns.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;


public class Frog : InputElementBase
{
	public Animation anim = null;
	public Bonus bonusPrefab = null;
	public Transform mouth = null;
	public Transform tongue = null;

	/// <summary>
	/// Indexed by FROG_PHASE values, so this order must match the enum.
	/// </summary>
	private string[] animName = new string[]{
		"jump_start",  // 0
		"idle",// 1
		"idle2",// 2
		"idle3",// 3
		"spc_start",// 4
		"spc_loop",// 5
		"spc_end",// 6
		"spc_loop2",// 7
		"spit",
		"spit_end",
		"jump_end",
		"victory"
	};

	private FROG_PHASE _phase = FROG_PHASE.NO;
	/// <summary>
	/// Idle phases left. Each idle end decrements it, and at zero the frog goes to SPIT_END.
	/// </summary>
	private int _visibleCount = 5;
	private int _chewCount = 1;
	private float _time;
	private Node node;

	private float[] animLength;

	protected int _currentAnim = -1;
	protected float _curAnimTime;
	/// <summary>
	/// -1 while running. During pause it holds the saved clip time, which is replayed on resume.
	/// </summary>
	protected float _currentAnimPos = -1f;
	private static int _Count = 0;
	public static int Count
	{
		get{return _Count;}
	}

	/// <summary>
	/// Counting here lets the cap check in Enemies see the frog at once. Idle plays before
	/// Appearance starts the phases.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		Init();
		_Count ++;
		transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
		PlayAnim(1,0);
	}

	public override void OnDestroy()
	{
		base.OnDestroy ();
		_Count --;
	}
	
	public void Appearance()
	{
		NextPhase();
	}

	private BaseEnemy _targetEnemy;
	private Vector3   _targetEnemyScale;

	/// <summary>
	/// Missing clips get length 0. PlayAnim then logs an error for them and stops the animation.
	/// </summary>
	public void Init()
	{
		animLength = new float[animName.Length];
		for(byte i = 0; i < animName.Length; i ++)
		{
			if(anim[animName[i]])
			{
				animLength[i] = anim[animName[i]].length;
			}else
			{
				animLength[i] = 0;
			}
		}
		AddAudio();
	}
	
	
	// Update is called once per frame
	public void LateUpdate()
	{
		if(GameLogic.isPause)
		{
			if(anim != null && _currentAnimPos < 0)
			{
				if(_currentAnim >= 0)
				{
					_currentAnimPos = anim[animName[_currentAnim]].time;
				}else
				{
					_currentAnimPos = 0;
				}
				anim.Stop();//!! Without this, stop friezes
			}
			return;
		}
		if(anim != null && _currentAnimPos >= 0)
		{
			PlayAnim(_currentAnim, _currentAnimPos);
			_currentAnimPos = -1;
		}
		_time += Time.deltaTime;
		// The overshoot carries into the next phase. With a length of 1.0 and _time 1.03, the next
		// phase starts at 0.03.
		if(_time >= animLength[_currentAnim])
		{
			_time -= animLength[_currentAnim];
			NextPhase();
		}
		if(_phase == FROG_PHASE.SPECIAL_LOOP)
		{
			Vector2 d = _target - (Vector2)mouth.position;
			// f is the fraction of the loop. The tongue length f(1-f)·distance·15 peaks at f =
			// 0.5. After that, 4f(1-f) runs from 1 to 0, dragging the enemy from the target to the
			// mouth and shrinking it.
			float f = _time/animLength[_currentAnim];
			tongue.localScale = new Vector3(0.54f, 1, f*(1-f)*d.magnitude*15)/CONST.CHARACTER_SIZE_MULTIPLIER;
			tongue.position = mouth.position;
			tongue.eulerAngles = new Vector3(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg, 270, 90);//270 90
			if(f > 0.5f)
			{
				f = f * (1 - f) * 4;
				_targetEnemy.transform.position = ((Vector3)_target + Vector3.up * (_targetEnemy.transform.position.y - _targetEnemy.GetCollider().center.y)) * f + (1 - f) * mouth.position;
				_targetEnemy.transform.localScale = _targetEnemyScale * f;
			}
		}else
		{
			tongue.localScale = Vector3.zero;
		}
	}

	private void NextPhase()
	{
		switch(_phase)
		{
			case FROG_PHASE.NO:

				break;
			case FROG_PHASE.JUMP_START:
				GameLogic.ViewEnemy(this.GetType());
				break;
			case FROG_PHASE.IDLE_1:
			case FROG_PHASE.IDLE_2:
			case FROG_PHASE.IDLE_3:
				if(-- _visibleCount > 0)
				{
					// Mathf.Min(value·6, 2) truncates to 0, 1 or 2, so IDLE_1 and IDLE_2 each get
					// 1/6 and IDLE_3 gets 2/3, after the increment below.
					_phase = (FROG_PHASE)(byte)Mathf.Min(UnityEngine.Random.value * 6, 2) + (byte)FROG_PHASE.IDLE_1 - 1;
				}else
				{
					_phase = FROG_PHASE.SPIT_END;
				}
				break;
			case FROG_PHASE.SPECIAL_START:
				// The target is fixed at the collider centre when the loop begins.
				_target = _targetEnemy.GetCollider().center;
				break;
			case FROG_PHASE.SPECIAL_LOOP:
				Destroy(_targetEnemy.gameObject);
				_targetEnemy = null;
				break;
			case FROG_PHASE.SPECIAL_END:

				break;
			case FROG_PHASE.CHEW_LOOP:
				if(-- _chewCount > 0)
				{
					// Because _phase is incremented after the switch, subtracting one repeats this
					// phase.
					_phase = _phase - 1;//One time more jaw
				}else
				{
					_chewCount = 1;
				}
				break;
			case FROG_PHASE.SPIT_START:
				Bonus bonus = (Bonus)Instantiate(bonusPrefab);
				Vector3 v = mouth.position + 0.2f * Vector3.forward;
				v.z = -7.3f;
				bonus.transform.position = v;
				bonus.transform.parent = transform.parent;
				bonus.startSpeed = CONST.CELL_SIZE.y * 7.3f;
				break;
			case FROG_PHASE.SPIT_END:

				break;
			case FROG_PHASE.JUMP_END:
				// Destroys the frog, frees its node, and returns before the increment and
				// animation.
				Destroy(gameObject);
				if(node != null)
					node.isBusy = false;
				return;
			case FROG_PHASE.VICTORY:
				_phase = FROG_PHASE.JUMP_END;
				break;
		}
		_phase ++;
		// Picks a random free node in rows 5–6 and columns 3–10. If none is free, it logs an error
		// and destroys the frog.
		if(_phase == FROG_PHASE.JUMP_START && Node.all != null)
		{
			ArrayList nodeList = new ArrayList();
			foreach(Node n in Node.all)
			{
				if(n.y == 5 || n.y == 6)
				if(n.x > 2 && n.x < 11 && !n.isBusy)
				{
					nodeList.Add(n);
				}
			}
			if(nodeList.Count == 0)
			{
				Debug.LogError("FROG: No position");
				Destroy(gameObject);
				return;
			}
			// Mathf.Min keeps the index in range when Random.value is 1.
			node = (Node)nodeList[Mathf.Min((int)(UnityEngine.Random.value * nodeList.Count), nodeList.Count - 1)];
			node.isBusy = true;
			transform.position = PathClass.NodeToCellBottom(node) - Vector3.forward * 6.5f;
			Debug.Log(node);
		}
		PlayAnim((byte)_phase, _time);
		if(_phase == FROG_PHASE.JUMP_START)
		{
			PlaySound(FROG_SOUND.JUMP);
		}else
		if(_phase == FROG_PHASE.CHEW_LOOP)
		{
			PlaySound(FROG_SOUND.CHEW);
		}else
		if(_phase== FROG_PHASE.SPIT_END)
		{
			PlaySound(FROG_SOUND.SPLIT);
		}
	}

	protected float PlayAnim (int anim, float time)
	{
		return PlayAnim(anim, time, false);
	}

	protected virtual float PlayAnim (int anim, float time, bool blend)
	{
		float result = 0;
		if(animLength[anim] > 0)
		{
			if(blend)
			{
			}else
			{
				this.anim.Play(animName[anim]);
				// The time is scaled from animLength to the clip length, because SPECIAL_LOOP's
				// animLength is overwritten per attack.
				this.anim[animName[anim]].time = time/animLength[anim] * this.anim[animName[anim]].length;
			}
			_currentAnim = anim;
			result = animLength[anim] - time;
		}else
		{
			Debug.LogError("NO ANIMATION: " + animName[anim]);
			this.anim.Stop();
			_currentAnim = -1;
		}
		return result;
	}

	private bool HitTest(Vector2 position)
	{
		// Presses count only while idling, within √0.3 of a point half a cell above the frog.
		if(_phase < FROG_PHASE.IDLE_1 || _phase > FROG_PHASE.IDLE_3)
		{
			return false;
		}
		Vector2 v = new Vector2(transform.position.x, transform.position.y + 0.5f * CONST.CELL_SIZE.y) - position;
		return v.sqrMagnitude <= 0.3f;
	}

	override public PRIORITY priority
	{
		get {return PRIORITY.BONUS;}
	}
	
	override public InputElementBase Press (Vector2 position)
	{
		if(base.Press (position) != null && !GameLogic.isPause && !GameLogic.isEnd)
		{
			if(HitTest(position))
			if(StartSpecial())
			{
				return this;
			}
		}
		return null;
	}

	private Vector2 _target;
	/// <summary>
	/// Prefers the nearest enemy farther than two cell radii. Until one is found it tracks the
	/// farthest, so if every enemy is that close, the farthest one is taken.
	/// </summary>
	private bool StartSpecial()
	{
		ArrayList targets = new ArrayList();
		foreach(BaseEnemy enemy in BaseEnemy.all)
		{
			if(enemy.CanEat())
			{
				targets.Add(enemy);
			}
		}
		if(targets.Count > 0)
		{
			bool start = true;
			float dist = 0;
			foreach(BaseEnemy enemy in targets)
			{
				TorreNor.Box b = enemy.GetCollider();
				float d = (b.center - (Vector2)mouth.position).magnitude;
				if(start)
				{
					if(d > 2f * CONST.CELL_RADIUS)
					{
						start = false;
						dist = d;
						_targetEnemy = enemy;
					}else
					if(d > dist)
					{
						dist = d;
						_targetEnemy = enemy;
					}
				}else
				if(d < dist && d > 2f * CONST.CELL_RADIUS)
				{
					dist = d;
					_targetEnemy = enemy;
				}
			}
			_targetEnemy.StartEat();
			_targetEnemyScale = _targetEnemy.transform.localScale;
		}else
		{
			return false;
		}
		_time = 0;
		_phase = FROG_PHASE.SPECIAL_START;
		PlayAnim((byte)_phase, _time);
		PlaySound(FROG_SOUND.ATTACK);
		
		Vector2 v = _targetEnemy.GetCollider().center - (Vector2)mouth.position;
		// The loop lasts distance / (15·CELL_RADIUS), so a target 30 radii away takes 2 s. The
		// clip speed is stretched to fit.
		animLength[(byte)FROG_PHASE.SPECIAL_LOOP] = v.magnitude/15/CONST.CELL_RADIUS;
		anim[animName[(byte)FROG_PHASE.SPECIAL_LOOP]].speed = anim[animName[(byte)FROG_PHASE.SPECIAL_LOOP]].length/animLength[(byte)FROG_PHASE.SPECIAL_LOOP];
		return true;
	}
	//Sounds

	public AudioClip jumpSound = null;
	public AudioClip attackSound = null;
	public AudioClip chewSound = null;
	public AudioClip splitSound = null;

	private ZeroZed _audio;

	/// <summary>
	/// Sound comes from a child object with a linear rolloff out to 20 units. PlaySound plays
	/// through it.
	/// </summary>
	private void AddAudio()
	{
		GameObject obj = new GameObject("Sound");
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		_audio = obj.AddComponent<ZeroZed>();
		AudioSource aSource = obj.AddComponent<AudioSource>();
		aSource.maxDistance = 20;
		aSource.rolloffMode = AudioRolloffMode.Linear;
	}

	/// <summary>
	/// A missing clip is skipped, and each call replaces whatever clip is playing.
	/// </summary>
	private void PlaySound(FROG_SOUND sound)
	{
		switch(sound)
		{
			case FROG_SOUND.JUMP:
				if(jumpSound != null)
				{
					_audio.audio.clip = jumpSound;
					_audio.audio.Play ();
				}
				break;
			case FROG_SOUND.ATTACK:
				if(attackSound != null)
				{
					_audio.audio.clip = attackSound;
					_audio.audio.Play ();
				}
				break;
			case FROG_SOUND.CHEW:
				if(chewSound != null)
				{
					_audio.audio.clip = chewSound;
					_audio.audio.Play ();
				}
				break;
			case FROG_SOUND.SPLIT:
				if(splitSound != null)
				{
					_audio.audio.clip = splitSound;
					_audio.audio.Play ();
				}
				break;
		}
	}
}
