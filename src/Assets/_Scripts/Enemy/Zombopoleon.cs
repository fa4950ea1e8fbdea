/*
 * Runs a boss as a state machine driven by animation: a reload cycle (start, 5 to 10 loops, end)
 * is followed by one action chosen by StartSpecial, and then reloading starts again. Every fifth
 * action is a real shot at a slot (ATTACK_1 or ATTACK_2). The others are idles, or a miss that
 * only drops a falling ZombopoleonBullet. Damage swaps texture regions at 75% and 25% health, and
 * the end of the DEATH clip ends the game.
 */
using UnityEngine;

public enum ZOMBOPOLEON_PHASE {
	NO = -1,
	RELOAD_START = 0,
	RELOAD_LOOP = 1,
	RELOAD_END = 2,
	SPECIAL_1 = 3,
	SPECIAL_2 = 4,
	ATTACK_MISS_START = 5,
	ATTACK_MISS_END = 6,
	ATTACK_1_START = 7,
	ATTACK_1_END = 8,
	ATTACK_2_START = 9,
	ATTACK_2_END = 10,
	DEATH = 11,
	ALL = 12
}

public class Zombopoleon : DefaultBoss {
	public AudioClip[] sounds;

	/// <summary>
	/// Indexed by ZOMBOPOLEON_PHASE value, so the order must match the enum.
	/// </summary>
	protected static readonly string[] _animName = new string[] {
		"idle_start",
		"idle_loop",
		"idle_end",

		"idle2",
		"idle4",

		"idle3_start",
		"idle3_end",
		
		"at_start",
		"at_end",

		"at2_start",
		"at2_end",

		"death",
	};	
	protected override string[] animName { get { return _animName; } }
	

	ZOMBOPOLEON_PHASE _phase = ZOMBOPOLEON_PHASE.NO;


	int _dmg;
	float[] _percent = new float[] { 0.75f, 0.25f };



	bool _charged = false;
	public Transform ball;
	public ParticleSystem stars;




	int _reloadLoopCount;
	int _specialCount;




	public AudioSource boomSound;
	public ParticleEmitter boomFx;
	public ZombopoleonBullet bullet;

	public override void Init() {
		base.Init();
		
		
		animLength = new float[(byte)ZOMBOPOLEON_PHASE.ALL];
		for (byte i = 0; i < (byte)ZOMBOPOLEON_PHASE.ALL; i++) {
			if (anim[animName[i]])
				animLength[i] = anim[animName[i]].length;
			else
				animLength[i] = 0f;
		}
		
		
		// 5 plus (int)(Random.value*6), typically 5 to 10 reload loops.
		_reloadLoopCount = 5 + (int)(Random.value * 6f);
		_specialCount = 5;
		
		NextPhase();
	}

	protected override void PhaseUpdate() {
		if (_time >= animLength[_currentAnim]) {
			_time -= animLength[_currentAnim];
			NextPhase();
		}

		// Holds the ball at zero scale every frame while _charged is set. That runs from the end
		// of RELOAD_START until an attack end clip or ATTACK_MISS_END finishes.
		if (_charged)
			ball.localScale = Vector3.zero;
	}






	void NextPhase() {
		// Stopping here means the stars show only during the phase that started them.
		stars.Stop();

		switch (_phase) {
		case ZOMBOPOLEON_PHASE.NO :
			StartReload();
			break;
			
		case ZOMBOPOLEON_PHASE.RELOAD_START :
			ReloadLoop();
			_charged = true;
			break;
		
		case ZOMBOPOLEON_PHASE.RELOAD_LOOP :
			ReloadEnd();
			break;
			
		case ZOMBOPOLEON_PHASE.RELOAD_END :
			StartSpecial();
			break;

		case ZOMBOPOLEON_PHASE.SPECIAL_1 :
		case ZOMBOPOLEON_PHASE.SPECIAL_2 :
			StartReload();
			break;

		case ZOMBOPOLEON_PHASE.ATTACK_MISS_START :
			Miss();

			break;

		case ZOMBOPOLEON_PHASE.ATTACK_MISS_END :
			_charged = false;
			// After a miss the boss plays SPECIAL_2 before reloading.
			_phase = ZOMBOPOLEON_PHASE.SPECIAL_2;
			PlaySound(sounds[2]);
			break;
			
		case ZOMBOPOLEON_PHASE.ATTACK_1_START :
		
			Shot();

			// Each ATTACK_n_END directly follows its START in the enum, so +1 picks the matching
			// end clip.
			_phase = (ZOMBOPOLEON_PHASE)((byte)_phase + 1);
			break;
			
		case ZOMBOPOLEON_PHASE.ATTACK_1_END :
			StartReload();
			_charged = false;
			break;
			
		case ZOMBOPOLEON_PHASE.ATTACK_2_START :
			Shot();
			
			_phase = (ZOMBOPOLEON_PHASE)((byte)_phase + 1);
			break;
		
		case ZOMBOPOLEON_PHASE.ATTACK_2_END :
			StartReload();
			_charged = false;
			break;
		
		case ZOMBOPOLEON_PHASE.DEATH :
			GameLogic.GameOver(true);
			
			return;
		
		case ZOMBOPOLEON_PHASE.ALL :
			Debug.LogError("CRITICAL ERROR!!!!");
			break;
		}

		PlayAnim((byte)_phase, _time);
	}

	void StartReload() {
		_phase = ZOMBOPOLEON_PHASE.RELOAD_START;
	}

	void ReloadLoop() {
		_charged = true;

		_phase = ZOMBOPOLEON_PHASE.RELOAD_LOOP;
	}

	void ReloadEnd() {
		// Each finished RELOAD_LOOP decrements the count; at zero it re-rolls 5 to 10 and leaves
		// the loop.
		if (--_reloadLoopCount <= 0) {
			_reloadLoopCount = 5 + (int)(Random.value * 6f);
			
			_phase = ZOMBOPOLEON_PHASE.RELOAD_END;
		} else
			_phase = ZOMBOPOLEON_PHASE.RELOAD_LOOP;
	}

	void StartSpecial() {
		float r = Random.value;

		// Every fifth call attacks, 50% for each kind. Otherwise r splits into thirds: SPECIAL_1,
		// SPECIAL_2, or the miss.
		if (--_specialCount <= 0) {
			_specialCount = 5;
			
			_phase = r < 0.5f ? ZOMBOPOLEON_PHASE.ATTACK_1_START : ZOMBOPOLEON_PHASE.ATTACK_2_START;

			if (_phase == ZOMBOPOLEON_PHASE.ATTACK_1_START)
				stars.Play();

		} else if (r < 0.3333) {
			_phase = ZOMBOPOLEON_PHASE.SPECIAL_1;
			PlaySound(sounds[0]);
		} else if (r < 0.6666) {
			_phase = ZOMBOPOLEON_PHASE.SPECIAL_2;
			PlaySound(sounds[2]);
		} else {
			_phase = ZOMBOPOLEON_PHASE.ATTACK_MISS_START;
			stars.Play();
			PlaySound(sounds[1]);
		}
	}

	void Miss() {
		// Skips ATTACK_MISS_END when its clip is missing and goes straight to reload.
		if (animLength[(byte)ZOMBOPOLEON_PHASE.ATTACK_MISS_END] > 0f)
			_phase = ZOMBOPOLEON_PHASE.ATTACK_MISS_END;
		else
			StartReload();

		ZombopoleonBullet bullet = (ZombopoleonBullet)Instantiate(this.bullet);
		bullet.transform.position = boomFx.transform.position;
		
		bullet.transform.parent = transform.parent;
		
		// Fall without Shot leaves the bullet untargeted, so it drops and deals no damage.
		bullet.Fall();
	}

	void Shot() {
		boomSound.Play();
		boomFx.Emit();
		
		ZombopoleonBullet bullet = (ZombopoleonBullet)Instantiate(this.bullet);
		bullet.transform.position = boomFx.transform.position;
		
		bullet.transform.parent = transform.parent;
		
		bullet.Shot();
	}

	protected override void Death() {
		CameraDebug.Shake();

		_phase = ZOMBOPOLEON_PHASE.DEATH;
		PlayAnim((byte)_phase, _time);
	}

	public override void ApplyDamage(float value, bool burn) {
		base.ApplyDamage(value, false);
		
		if (_health <= 0f)
			return;


		// Each crossing of 0.75 and then 0.25 of max health shifts the UVs 0.25 right. Only one
		// step happens per call, so a hit crossing both gets the second shift on the next hit.
		if (_dmg < _percent.Length && _health / _healthMax < _percent[_dmg]) {
			++_dmg;
			
			if (smr == null)
				return;
			
			Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int i = 0; i < uv.Length; i++)
				uv[i] += new Vector2(0.25f, 0f);
			mesh.uv = uv;
			
			smr.sharedMesh = mesh;
		}
	}

	public override TorreNor.Box _GetCollider() {
		return new TorreNor.Box(new Vector2(transform.position.x - 1f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 2f * CONST.CELL_RADIUS));
	}
}
