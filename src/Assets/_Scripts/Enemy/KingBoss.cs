/*
 * Runs a boss as a state machine driven by animation: whenever the current clip has fully played,
 * NextPhase picks the next KING_PHASE, plays its clip and sound, and may fire a KingBullet or a
 * quake. ApplyDamage compares health with the _prevHealth snapshot to break an aim into MISS or to
 * force or queue a WOUND. It also swaps texture regions at 75% and 25% health.
 */
using UnityEngine;

public enum KING_PHASE {
	NO = -1,
	IDLE = 0,
	CRY = 1,
	JUMP = 2,
	WOUND = 3,
	SPECIAL = 4,
	AIM_START = 5,
	AIM_LOOP = 6,
	ATTACK_START = 7,
	ATTACK_END = 8,
	MISS = 9,
	DEATH_START = 10,
	DEATH_END = 11,
	ALL = 12
}
public class KingBoss : DefaultBoss {
	public AudioClip[] sounds;


	/// <summary>
	/// Indexed by KING_PHASE value: entry i is the clip for phase i, so this order must match the
	/// enum from IDLE to DEATH_END.
	/// </summary>
	protected static readonly string[] _animName = new string[] {
		"idle",
		"idle2",
		"idle3",
		"idle4",

		"spc",
		
		"attack_start",
		"attack_loop",
		"attack_end1a",
		"attack_end1b",
		"attack_end2",
		
		"death_start",
		"death_end",
	};	
	protected override string[] animName { get { return _animName; } }
	int _idleLoopCount;
	int _specialCount,
		_aimCount;


	int _deathLoopCount;


	public Transform bulletPosition;
	public KingBullet bulletPrefab;

	KING_PHASE _phase = KING_PHASE.NO;


	int _dmg;
	float[] _percent = new float[] { 0.75f, 0.25f };

	bool _wasWounded;
	float _prevHealth;

	public override void Init() {
		base.Init();


		// A missing clip gets length 0, so its phase ends on the next update.
		animLength = new float[(byte)KING_PHASE.ALL];
		for (byte i = 0; i < (byte)KING_PHASE.ALL; i++) {
			if (anim[animName[i]])
				animLength[i] = anim[animName[i]].length;
			else
				animLength[i] = 0f;
		}


		_idleLoopCount = 2 + (int)(Random.value * 4f);	

		_specialCount = 3;
		_aimCount = 4;

		_deathLoopCount = 2;

		NextPhase();
	}
	
	protected override void PhaseUpdate() {
		if (_time >= animLength[_currentAnim]) {
			// Subtracting keeps the overshoot, and it is passed to PlayAnim so the next clip
			// starts that far in.
			_time -= animLength[_currentAnim];
			NextPhase();
		}
	}



	void NextPhase() {
		switch (_phase) {
		case KING_PHASE.NO :
			_phase = KING_PHASE.IDLE;
			break;

		case KING_PHASE.IDLE :
			if (WasWounded()) {
				_phase = KING_PHASE.WOUND;
				PlaySound(sounds[2]);
				
				break;
			}
			
			float r = Random.value;
			// While the count lasts, the phase stays IDLE and the idle clip replays. Every third
			// exhausted count picks SPECIAL (r > 0.6, 40%) or AIM_START (60%); the others pick CRY
			// or JUMP at 50% each.
			if (--_idleLoopCount <= 0) {
				_idleLoopCount = 2 + (int)(Random.value * 4f);
				
				if (--_specialCount <= 0) {
					_specialCount = 3;
					
					_phase = r > 0.6f ? KING_PHASE.SPECIAL : KING_PHASE.AIM_START;

					if (_phase == KING_PHASE.SPECIAL)
						PlaySound(sounds[5]);

				} else {
					_phase = r < 0.5f ? KING_PHASE.CRY : KING_PHASE.JUMP;
					if (_phase == KING_PHASE.CRY)
						PlaySound(sounds[0]);
					else
						PlaySound(sounds[1]);
				}
			}
			
			break;
		
		case KING_PHASE.CRY :
		case KING_PHASE.JUMP :
			if (WasWounded()) {
				_phase = KING_PHASE.WOUND;
				PlaySound(sounds[2]);
				
				break;
			}
			
			_phase = KING_PHASE.IDLE;
			break;
		
		// Resets the damage baseline, then exits like CRY.
		case KING_PHASE.WOUND :
			_prevHealth = _health;
			goto case KING_PHASE.CRY;
		
		case KING_PHASE.SPECIAL :
			Quake();
			goto case KING_PHASE.CRY;
		
		case KING_PHASE.AIM_START :
			_phase = KING_PHASE.AIM_LOOP;
			_prevHealth = _health;
			break;
		
		case KING_PHASE.AIM_LOOP :
			// The aim clip plays four times before the shot.
			if (--_aimCount <= 0) {
				_aimCount = 4;
				
				_phase = KING_PHASE.ATTACK_START;
			}
			break;
		
		case KING_PHASE.ATTACK_START :
			Shot();
			PlaySound(sounds[3]);
			
			_phase = KING_PHASE.ATTACK_END;
			break;
		
		case KING_PHASE.ATTACK_END :
		case KING_PHASE.MISS :
			goto case KING_PHASE.CRY;
		
		case KING_PHASE.DEATH_START :
			// Death() sets DEATH_START with the count at 2, so death_start plays twice before
			// DEATH_END.
			if (--_deathLoopCount <= 0) {
				_phase = KING_PHASE.DEATH_END;
				PlaySound(sounds[7]);
			} else
				PlaySound(sounds[6]);
			break;
		
		case KING_PHASE.DEATH_END :
			GameLogic.GameOver(true);
			
			return;

		case KING_PHASE.ALL :
			Debug.LogError("CRITICAL ERROR!!!!");
			break;
		}

		PlayAnim((byte)_phase, _time);
	}
	
	bool WasWounded() {
		if (_wasWounded) {
			_wasWounded = false;
			
			return true;
		}
		
		return false;
	}




	
	void Quake() {
		GameLogic.Quake();
	}

	void Shot() {
		KingBullet bullet = (KingBullet)Instantiate(bulletPrefab);
		bullet.transform.position = bulletPosition.position;
		bullet.transform.rotation = bulletPosition.rotation;
		
		bullet.transform.parent = transform.parent;
		
		bullet.Shot();
	}

	public override void ApplyDamage(float value, bool burn) {
		base.ApplyDamage(value, false);
		
		if (_health <= 0f)
			return;

		// _prevHealth is 0 until the first snapshot, so the first hit measures from full health.
		if (_prevHealth <= 0f)
			_prevHealth = _healthMax;


		if (_phase == KING_PHASE.AIM_LOOP) {
			// Example: max 100, snapshot 100, health 94. That is 6% lost, so the aim breaks into
			// MISS at once and the snapshot moves to 94.
			if ((_prevHealth - _health) / _healthMax >= 0.05f) {
				_phase = KING_PHASE.MISS;
				_time = 0f;
				PlayAnim((byte)_phase, _time);
				
				
				_prevHealth = _health;
				
				PlaySound(sounds[4]);
			}
			
		}
		else
		if ((_prevHealth - _health) / _healthMax >= 0.15f) {
			
			// At 15% lost since the snapshot, IDLE switches to WOUND immediately. In other phases
			// the flag waits until an IDLE, CRY or JUMP clip ends and NextPhase reads it.
			if (_phase == KING_PHASE.IDLE) {
				_phase = KING_PHASE.WOUND;
				_time = 0f;
				PlayAnim((byte)_phase, _time);

				PlaySound(sounds[2]);
			} else
				_wasWounded = true;
		}

		// _dmg advances one threshold per call: falling below 0.75 of max shifts the UVs 0.25
		// right, and below 0.25 shifts them again. A hit crossing both gets the second shift only
		// on the next hit.
		if (_dmg < _percent.Length && _health / _healthMax < _percent[_dmg]) {
			++_dmg;

			if (smr == null)
				return;

			Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int i = 0; i < uv.Length; i++)
				uv[i] += Vector2.right * 0.25f;
			mesh.uv = uv;

			smr.sharedMesh = mesh;
		}
	}

	protected override void Death() {
		CameraDebug.Shake();
		_phase = KING_PHASE.DEATH_START;
		PlayAnim((byte)_phase, _time);
		PlaySound(sounds[6]);
	}

	public override TorreNor.Box _GetCollider() {
		if (_phase == KING_PHASE.JUMP)
			return new TorreNor.Box(new Vector2(transform.position.x - 0.7f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 2.5f * CONST.CELL_RADIUS));
		else
		if (_phase == KING_PHASE.CRY)
			return new TorreNor.Box(new Vector2(transform.position.x - 0.7f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 2.4f * CONST.CELL_RADIUS));
		else
		if (_phase == KING_PHASE.WOUND)
			return new TorreNor.Box(new Vector2(transform.position.x - 1.5f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 2.1f * CONST.CELL_RADIUS));
		else
			return new TorreNor.Box(new Vector2(transform.position.x - 0.7f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.8f * CONST.CELL_RADIUS));
	}
}
