/*
 * Runs a friendly flying unit that enters at a screen edge, flies sideways, drops one ammo when
 * StartAttack is called, then leaves on an arc and destroys itself once out of bounds. LateUpdate
 * adds to _time each frame and calls PhaseUpdate. Each phase start resets _time, so every phase
 * measures from its own start. While the game is paused, LateUpdate saves the clip time, stops the
 * clip and resumes it later. Awake runs Init, which fills animLength and picks _side, before
 * Appearance places the unit.
 */
using UnityEngine;

public class GoodPilotBase : MonoBehaviour
{
	public Animation anim;
	protected float[] animLength;
	public BaseAmmo ammo;
	
	protected float _side;
	protected float _speed;
	protected float _health;
	protected float _healthMax;
	protected float _time;
	protected float _curAnimTime;

	protected GOOD_PILOT_PHASE _phase = GOOD_PILOT_PHASE.NO;
	
	protected int _currentAnim = -1;
    protected float _currentAnimPos = -1;

	/// <summary>
	/// PlayAnim casts GOOD_PILOT_ANIM values to index this array and animLength.
	/// </summary>
	protected static readonly string[] _animName = new string[] { "mov", "at" };
	protected string[] animName {
		get {
			return _animName;
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public virtual void Awake () {
        Init();
    }

    public virtual void Init () {
        animLength = new float[2];
		for (byte i = 0; i < 2; ++ i) {
			// A clip missing from the Animation gets length 0, and PlayAnim then logs an error and
			// does not play it.
			if (anim[animName[i]]) {
				animLength[i] = anim[animName[i]].length;
			} else {
				animLength[i] = 0;
			}
		}

		// _side is +1 or -1: it sets the start edge, mirrors the sprite and reverses the flight
		// direction.
		_side = Random.value > 0.5f ? 1 : -1;
	}
	
	public void Appearance (bool value) {
		// Passing true always starts from the -1 side, and false keeps the random side from Init.
		if (value)
			_side = -1;

		transform.position = new Vector3(_side * PathClass.XToCellCenterX(12), PathClass.YToCellBottomY(0), 0.05f);
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		Vector3 scale = transform.localScale;
		scale.x *= _side;
		transform.localScale = scale;

		StartMove();

		EnemyDepthSort.AddFly(transform);
	}
	
	public void OnDestroy () {
		EnemyDepthSort.RemoveFly(transform);
	}
	
	public void LateUpdate () {
		if (anim != null) {
			if (GameLogic.isPause) {
				// A negative _currentAnimPos means nothing is saved yet, so the first paused frame
				// stores the clip time once and stops the clip; later paused frames only return.
				if (_currentAnimPos < 0) {
					if (_currentAnim >=0){
						_currentAnimPos = anim[animName[_currentAnim]].time;
					} else {
						_currentAnimPos = 0;
					}

					anim.Stop();
				}
				
				return;
			} else if (_currentAnimPos >=0 ){
				PlayAnim(_currentAnim, _currentAnimPos);
				_currentAnimPos = -1;
			}
		}
			
		_time += Time.deltaTime;
		
		PhaseUpdate();
	}
	
	protected void PhaseUpdate () {
		switch (_phase) {
		case GOOD_PILOT_PHASE.MOVE:
			// Motion is opposite to _side: with _side = 1 the unit moves left at _speed cells per
			// second.
			transform.position -= _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * _side;
		
			if (transform.position.x < PathClass.XToCellCenterX(-2) || transform.position.x > PathClass.XToCellCenterX(13)) {
				Destroy(gameObject);
			}
			break;
		case GOOD_PILOT_PHASE.ATTACK:
			// The attack phase keeps flying sideways through the goto into MOVE until the attack
			// clip has played, then switches to escape.
			if (_time > animLength[(int)GOOD_PILOT_ANIM.ATTACK]) {
				StartEscape();
			}
			goto case GOOD_PILOT_PHASE.MOVE;
		case GOOD_PILOT_PHASE.ESCAPE:
			Vector3 lastPosition = transform.position;
			// The escape path is start + v·t − 0.05·GRAVITY·t²·cell height, where t restarts at 0
			// in StartEscape.
			transform.position = _startEscapePosition + _startEscapeVelocity * _time - 0.05f * CONST.GRAVITY * _time * _time * CONST.CELL_SIZE.y;
			SetRotation(transform.position - lastPosition);

			if (transform.position.y >= PathClass.YToCellCenterY(-2)) {
				Destroy(gameObject);
			}
			break;
		}
	}
	
	Vector3 _startEscapePosition = Vector3.zero;
	Vector3 _startEscapeVelocity = Vector3.zero;

	private void StartMove () {
		_phase = GOOD_PILOT_PHASE.MOVE;
		_time = 0;
		
		PlayAnim((int)GOOD_PILOT_ANIM.MOVE, _time);
	}
	
	public void StartAttack () {
		BaseAmmo ammoClone = (BaseAmmo)Instantiate(ammo);
		ammoClone.transform.position = transform.position;
		ammoClone.transform.parent = transform.parent;
		ammoClone.Throw(-Vector3.right * _speed * CONST.CELL_SIZE.x * _side);
		
		_time = 0;
		
		PlayAnim((int)GOOD_PILOT_ANIM.ATTACK, _time);
		_phase = GOOD_PILOT_PHASE.ATTACK;
	}
	
	protected void StartEscape () {
		_startEscapePosition = transform.position;
		// The escape speed is 1.5 times the move speed, in the same horizontal direction.
		_startEscapeVelocity = -1.5f * Vector3.right * _speed * CONST.CELL_SIZE.x * _side;
		_time = 0;
		
		_phase = GOOD_PILOT_PHASE.ESCAPE;
		PlayAnim((int)GOOD_PILOT_ANIM.MOVE, _time);
	}

	public TorreNor.Box GetCollider () {
		// The box spans x ± 0.8 cell radius, and y from 0.4 below to 0.8 above.
		return new TorreNor.Box(new Vector2(transform.position.x - .8f * CONST.CELL_RADIUS, transform.position.y - .4f * CONST.CELL_RADIUS), 
                             new Vector2(transform.position.x + .8f * CONST.CELL_RADIUS, transform.position.y + .8f * CONST.CELL_RADIUS));
	}
		
	protected void SetRotation (Vector3 velocity) {
		// Rotation is skipped when moving against the travel direction. Example: _side = 1 and
		// velocity (−1, 0) give atan2(0, 1) = 0°.
		if (velocity.x * _side > 0)
			return;
            
		transform.eulerAngles = new Vector3(0, 0, 57.29578f * Mathf.Atan2(-velocity.y * _side, -velocity.x * _side));
	}
	
	//--------------------------------
	// ANIMATION
	//--------------------------------
	protected float PlayAnim(int anim, float time)
	{
		return PlayAnim(anim, time, false);
	}
	
	protected virtual float PlayAnim(int anim, float time, bool blend)
	{
		float clipTime = 0;
		
		if (animLength[anim] > 0) {
			// The blend branch plays nothing, but it still records _currentAnim and returns the
			// remaining time.
			if (blend) {
			} else {
				this.anim.Play(animName[anim]);
				this.anim[animName[anim]].time = time;
			}

			_currentAnim = anim;
			
			// Returns the remaining clip time: length 2 started at 0.5 gives 1.5.
			clipTime = animLength[anim] - time;
		} else {
			// For a missing clip, PlayAnim stops the animation, clears _currentAnim to -1 and
			// returns 0.
			Debug.LogError("NO ANIMATION: " + animName[anim]);
			
			this.anim.Stop();
			_currentAnim = -1;
		}
		return clipTime;
	}
}
