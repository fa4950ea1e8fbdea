/*
 * Runs a gorilla enemy that arrives over several move-clip loops, jumps to a landing spot and then
 * attacks a Fertilizer slot or climbs to the next row. PhaseUpdate moves the gorilla according to
 * how far the current clip has played. When a clip ends, NextPhase picks the next phase and plays
 * its clip. The phase value doubles as the animation index. A variant with a special clip is the
 * big one: it moves differently, has more health and does a special before its attack.
 */
using UnityEngine;

public class GorillaEnemy : BaseEnemy
{
	public Liana liana;
	
	bool _isBig;
	int _target = 0;
	int _moveLoopCount = 0;
	protected GORILLA_PHASE _phase = GORILLA_PHASE.NO;
	int _specialLoopCount = 0;
	Vector3 _startPosition = Vector3.zero;
	
	/// <summary>
	/// PlayAnim((int)_phase) uses each phase value as an index into this list.
	/// </summary>
	protected new static readonly string[] _animName = new string[] { "mov", "jump_start", "jump_end", "change", "spc_start", "spc_loop", "at_start", "at_end", "death", "death2", "death_loop" };
	protected override string[] animName {
		get {
			return _animName;
		}
	}
	
	public AudioClip jumpEndSound, specSound;
	
	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------
	
	public override void Init ()
	{
		base.Init();
		
		animLength = new float[animName.Length];
		for (byte i = 0; i < animName.Length; ++i) {
			if (anim[animName[i]]) {
				animLength[i] = anim[animName[i]].length;
			} else {
				animLength[i] = 0;
			}
		}
		
		// The gorilla counts as big when its spc_start clip exists, and big gorillas get 12 health
		// instead of 6.
		_isBig = animLength[4] > 0;
		
		_health = _healthMax = _isBig ? 12 : 6;
		
		// This shortens the move span by a complexity multiplier and speeds the clip to fit:
		// length 1.2 with a multiplier of 1.5 becomes 0.8, at speed 1.5.
		animLength[0] /= CONST.OTHER_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[_animName[0]].speed = anim[_animName[0]].length / animLength[0];
	}
	
	public override void Appearance ()
	{
		transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
		// The gorilla is parked at x = 20 until the move phase sets its position.
		transform.position = Vector3.right * 20;
		EnemyDepthSort.AddFly(transform);
		
		StartMove();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy ();
		EnemyDepthSort.RemoveFly(transform);
	}
	
	//--------------------------------
	// PRIVATE METHODS
	//--------------------------------
	protected virtual void StartMove () {
		_phase = GORILLA_PHASE.MOVE;
		_time = 0;
		_moveLoopCount = _isBig ? 3 : 4;
		
		PlayAnim((int)_phase, _time);
	}
	
	protected override void PhaseUpdate ()
	{
		// When a clip finishes, the time left over carries into the next phase. The death-start
		// clips go to the loop without resetting _time, so the fall continues smoothly.
		if (_time >= animLength[_currentAnim] && _phase != GORILLA_PHASE.DEATH_LOOP) {
			if (_phase != GORILLA_PHASE.DEATH_START && _phase != GORILLA_PHASE.DEATH_START_2) {
				_time = _time - animLength[_currentAnim];
				
				NextPhase();
			} else {
				_phase = GORILLA_PHASE.DEATH_LOOP;
				PlayAnim((int)_phase, 0);
			}
			return;
		}
		
		float normTime = _time / animLength[_currentAnim];
		
		switch (_phase) {
		case GORILLA_PHASE.MOVE:
			if (_isBig) {
				// With 3 loops, normTime goes from 0.75 down to 0, so the big gorilla descends
				// from 4.5 cells above cell (3,4).
				normTime = (_moveLoopCount - normTime) / 4;
				Vector3 moveDirection = (6 * normTime) * Vector3.up * CONST.CELL_SIZE.y;
				
				Vector3 pos = PathClass.XYToCellBottom(3, 4) + moveDirection;
				pos.z = transform.position.z;
				
				transform.position = pos;
			} else {
				normTime = (_moveLoopCount - normTime) / 4;
				// With 4 loops, the angle sweeps from π/3 to 0 along an arc of radius 10 cell
				// radii that ends at (5,4), and the tilt follows from 60° down to 0°.
				float angle = normTime * Mathf.PI * 2 / 6;
				Vector3 moveDirection = Mathf.Sin(angle) * Vector3.right + (1 - Mathf.Cos(angle)) * Vector3.up;
				moveDirection *= 10 * CONST.CELL_RADIUS;
				
				Vector3 pos = PathClass.XYToCellBottom(5, 4) + moveDirection;
				pos.z = transform.position.z;
				
				transform.position = pos;
				
				Vector3 euler = transform.eulerAngles;
				euler.z = angle * 57.29578f;
				transform.eulerAngles = euler;
			}
			break;
		case GORILLA_PHASE.JUMP_START:
			transform.position = (1 - normTime) * _startPosition +
				normTime * (PathClass.XYToCellBottom(2.25f, 4) + Vector3.forward * _startPosition.z);
			break;
		case GORILLA_PHASE.JUMP_END:
			break;
		case GORILLA_PHASE.CHANGE:
			// _target 1 goes to row 6 and _target 2 to row 9, with an arc that peaks 0.75 cell
			// above the straight line at mid-clip.
			transform.position = (1 - normTime) * _startPosition +
				normTime * (PathClass.XYToCellBottom(2.25f, (_target - 1) * 3 + 6) + Vector3.forward * _startPosition.z) +
					normTime * (1 - normTime) * CONST.CELL_SIZE.y * 3 * Vector3.up;
			break;
		case GORILLA_PHASE.SPECIAL_START:
			break;
		case GORILLA_PHASE.SPECIAL_LOOP:
			break;
		case GORILLA_PHASE.ATTACK_START:
			break;
		case GORILLA_PHASE.ATTACK_END:
			break;
		case GORILLA_PHASE.DEATH_START:
		case GORILLA_PHASE.DEATH_START_2:
		case GORILLA_PHASE.DEATH_LOOP:
			// The gorilla falls from the spot where it died and is destroyed at or below the
			// center of row 9.
			transform.position = _startPosition + CONST.GRAVITY * 0.5f * CONST.CELL_SIZE.y * _time * _time;
			if (transform.position.y <= PathClass.YToCellCenterY(9)) {
				Destroy(gameObject);
			}
			break;
		}
	}
	
	private void NextPhase () {
		switch (_phase) {
		case GORILLA_PHASE.MOVE:
			// Each finished move clip uses up one loop. At zero the jump starts, and the liana is
			// detached once and its reference cleared.
			if (--_moveLoopCount <= 0) {
				_startPosition = transform.position;
				
				_phase = GORILLA_PHASE.JUMP_START;
				
				if (liana != null) {
					liana.transform.parent = transform.parent;
					liana.enabled = true;
					liana = null;
				}
			}
			break;
		case GORILLA_PHASE.JUMP_START:
			// The landing snaps to (2.25, 4 + 2·_target), which is row 4 for the first landing.
			transform.position = _startPosition = PathClass.XYToCellBottom(2.25f, 4 + _target * 2) + Vector3.forward * _startPosition.z;
			
			_phase = GORILLA_PHASE.JUMP_END;
			CameraDebug.Shake();
			
			PlaySound(jumpEndSound);
			break;
		case GORILLA_PHASE.JUMP_END:
			// The gorilla attacks slot 0 when it can, unless slot 1 is also open and the coin flip
			// picks it; otherwise it climbs toward _target 1.
			if (Fertilizer.CanAttack(0) && (!Fertilizer.CanAttack(1) || Random.value < 0.5f)) {
				StartAttack();
			} else {
				_target = 1;
				_phase = GORILLA_PHASE.CHANGE;
				_startPosition = transform.position;
			}
			break;
		case GORILLA_PHASE.CHANGE:
			if (_target == 2) {
				Destroy(gameObject);
			} else {
				if (Fertilizer.CanAttack(1)) {
					StartAttack();
				} else {
					_target = 2;
					_phase = GORILLA_PHASE.CHANGE;
					_startPosition = transform.position;
				}
			}
			break;
		case GORILLA_PHASE.SPECIAL_START:
			// A big gorilla's special repeats its loop clip 5 times before the attack.
			_specialLoopCount = 5;
			_phase = GORILLA_PHASE.SPECIAL_LOOP;
			break;
		case GORILLA_PHASE.SPECIAL_LOOP:
			if (--_specialLoopCount <= 0) {
				_phase = GORILLA_PHASE.ATTACK_START;
			}
			break;
		case GORILLA_PHASE.ATTACK_START:
			// Damage lands when the attack-start clip ends, on the slot numbered _target.
			Fertilizer.MakeDamage((byte)_target);
			base.StartAttack();
			_phase = GORILLA_PHASE.ATTACK_END;
			break;
		case GORILLA_PHASE.ATTACK_END:
			_target = 2;
			_phase = GORILLA_PHASE.CHANGE;
			break;
		case GORILLA_PHASE.DEATH_START:
			_phase = GORILLA_PHASE.DEATH_LOOP;
			break;
		case GORILLA_PHASE.DEATH_START_2:
			_phase = GORILLA_PHASE.DEATH_LOOP;
			break;
		case GORILLA_PHASE.DEATH_LOOP:
			break;
		}
		
		// Every clip end replays the phase clip from the carried time, even when the phase is
		// unchanged, as in MOVE or SPECIAL_LOOP.
		PlayAnim((int)_phase, _time);
	}
	
	protected override void StartAttack ()
	{
		// This only sets the position and the phase; the PlayAnim at the end of NextPhase starts
		// the clip.
		_startPosition = transform.position = PathClass.XYToCellBottom(2.25f, 4 + _target * 2) + Vector3.forward * _startPosition.z;
		
		if (_isBig) {
			_phase = GORILLA_PHASE.SPECIAL_START;
			PlaySound(specSound);
		} else {
			_phase = GORILLA_PHASE.ATTACK_START;
		}
	}
	
	protected override void StartDeath (bool burn)
	{
		base.StartDeath(burn);
		
		// Dying during the move phase uses the death2 clip.
		if (_phase == GORILLA_PHASE.MOVE) {
			_phase = GORILLA_PHASE.DEATH_START_2;
		} else {
			_phase = GORILLA_PHASE.DEATH_START;
		}
		
		_startPosition = transform.position;
		_time = 0;
		
		PlayAnim((int)_phase, _time);
		
		if (liana != null) {
			liana.transform.parent = transform.parent;
			liana.enabled = true;
			liana = null;
			
			// The achievement counts only if the liana was still attached and BaseAmmo.ammo is 55.
			if (BaseAmmo.ammo == 55) {
				APvDZ_Progress.IncParam(ACHIEVEMENT.CUT_LIANE);
			}
		}
	}
	
	public override TorreNor.Box _GetCollider ()
	{
		// While moving, the gorilla is wider and taller: 1.8 versus 1.2 cell radii.
		if (_phase == GORILLA_PHASE.MOVE) {
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
			                                new Vector2(transform.position.x + 0.5f * CONST.CELL_RADIUS, transform.position.y + 1.8f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y),
			new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.2f * CONST.CELL_RADIUS));
		
	}
	
	public override bool CanCollide ()
	{
		// It collides only at phases before ATTACK_END in enum order, and while _target is below
		// 2.
		return base.CanCollide () && _phase < GORILLA_PHASE.ATTACK_END && _target < 2;
	}
	
	public override bool CanEat ()
	{
		return base.CanEat () && _phase < GORILLA_PHASE.ATTACK_START;
	}
	
	public override void StartEat ()
	{
		base.StartEat ();
		
		// Being eaten freezes the current clip.
		anim[animName[_currentAnim]].speed = 0.0f;
		if (liana != null) {
			liana.transform.parent = transform.parent;
			liana.enabled = true;
			liana = null;
		}
	}
	
	public override bool PumpkinCollide (Node node)
	{
		if ((_phase >= GORILLA_PHASE.SPECIAL_START && _phase <= GORILLA_PHASE.ATTACK_END) ||
		    (_phase >= GORILLA_PHASE.JUMP_START && _phase <= GORILLA_PHASE.JUMP_END))
		{
			// A pumpkin hits only during the jump or attack phases, and only at node (2, 4 +
			// 2·_target), the landing cell.
			return node.x == 2 && node.y == 4 + _target * 2;
		}
		return false;
	}
}
