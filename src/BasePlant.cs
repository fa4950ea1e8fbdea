/*
 * Drives a plant shooter through a timed cycle of animation phases: idle, aiming, attacking,
 * reloading, plus a victory pose that ends the cycle. Awake attaches any gadget glow and calls
 * Init, which takes each phase's duration from its Animation clip and starts the cycle. LateUpdate
 * then adds elapsed time, and NextPhase picks the following phase, fires ammo and starts the
 * matching clip. Aim and Shot are the outside inputs that take the plant out of idle and into the
 * attack. The shared ammo and loop counters decide when a reload runs and how long it lasts.
 */
using UnityEngine;

/// <summary>
/// Tuning values read by each plant; ammoCount is the number of attack rounds before a reload, and
/// attackLoopPeriod is the duration forced onto both attack clips.
/// </summary>
public class PlantParameter {
	public byte attackLoopCount;
	public byte reloadLoopCount;
	public byte ammoCount;
	public float ammoDispersion;
	public float attackLoopPeriod;
	/// <summary>
	/// One duration in seconds per entry of BasePlant._animName, filled by Init; an entry left at
	/// zero makes NextPhase skip that phase.
	/// </summary>
	public float[] phaseLength = new float[10];

	public PlantParameter (byte attackLoopCount, byte reloadLoopCount, byte ammoCount, float ammoDispersion, float attackLoopPeriod) {
		this.attackLoopCount = attackLoopCount;
		this.reloadLoopCount = reloadLoopCount;
		this.ammoCount = ammoCount;
		this.ammoDispersion = ammoDispersion;
		this.attackLoopPeriod = attackLoopPeriod;
	}

	public PlantParameter () : this(0, 0, 0, 0, 0) {
	}
	
}

public class BasePlant : MonoBehaviour {

	/// <summary>
	/// The phase cast to int indexes both _animName and param.phaseLength, so the PLANT_PHASE order
	/// has to match _animName; NO is only the starting value before Init's first NextPhase.
	/// </summary>
	protected PLANT_PHASE _phase = PLANT_PHASE.NO;
	public Transform[] upgrade;
	public PlantParameter param;
	public Animation anim;
	protected byte _attackLoopCount;
	byte _reloadLoopCount;
	/// <summary>
	/// Set by Shot during the aim start phase, so the attack begins as soon as the aim loop is
	/// reached.
	/// </summary>
	protected bool _mustShot;
	protected BubleText _buble;
	/// <summary>
	/// Seconds spent in the current phase; UpdatePhase subtracts the phase length rather than
	/// zeroing it, so any overshoot carries into the next phase.
	/// </summary>
	protected float _time;
	protected int _upgradeValue;
	public AudioClip relSound;
	public GameObject glow;
	
	/// <summary>
	/// Relative to the plant's position: x spans -1.5 to 0.75 cell radii and y spans -0.75 to 1.25
	/// cell radii.
	/// </summary>
	protected Rect _hitRect = new Rect(-CONST.CELL_RADIUS * 1.5f, -CONST.CELL_RADIUS * 0.75f, CONST.CELL_RADIUS * 2.25f, CONST.CELL_RADIUS * 2);
	public BaseAmmo ammo;
	public const float SIZE = .8f;

	public Transform mouth;
	public Transform head_;
	protected Vector2 _aimPosition = Vector2.zero;
	/// <summary>
	/// Lets Shot show one "Reloading!" bubble per reload; NextPhase sets it back to true when the
	/// ammo refills.
	/// </summary>
	protected bool _canBuble = true;
	
	protected float _chargeTime;
	protected float _maxChargeTime;
	/// <summary>
	/// Attack rounds left; lowered once per ATTACK phase however many loop shots follow, and
	/// refilled from param when the cycle wraps back to idle.
	/// </summary>
	protected int _ammoCount;
	protected int _maxAmmoCount;
	protected Material mat;
	
	public UPGRADE_ENTITY upgradeEntity = UPGRADE_ENTITY.FERTILIZER;
	public AudioClip deathSound;
	public AudioClip attackSound;
	
	protected ZeroZed _audio;

	public GameObject gadget;

	public virtual void Init () {
		if (GetType() == typeof(SunflowerAG)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.SUNFLOWER)) param.ammoCount = (byte)(param.ammoCount + 1);
		} else if (GetType() == typeof(Tomato)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.TOMATO)) param.ammoCount = (byte)(param.ammoCount + 1);
		} else if (GetType() == typeof(Peas)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.PEAS)) param.ammoCount = (byte)(param.ammoCount + 1);
		} else if (GetType() == typeof(Cucumber)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.CUCUMBER)) param.ammoCount = (byte) (param.ammoCount + 1);
		} else if (GetType() == typeof(Pepper)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.PEPPER)) param.ammoCount = (byte) (param.ammoCount - 0);
		}
		// Phases whose clip is missing keep a zero length and are skipped. The attack clips are
		// stretched to attackLoopPeriod: a 0.5 s clip with a 0.25 s period gets speed 2.
		for (byte i = 0; i < _animName.Length; i++) if (anim[_animName[i]]) {
			if (i == (byte)PLANT_PHASE.ATTACK_LOOP || i == (byte)PLANT_PHASE.ATTACK) {
				param.phaseLength[i] = param.attackLoopPeriod;
				anim[_animName[i]].speed = anim[_animName[i]].length / param.phaseLength[i];
			} else {
				param.phaseLength[i] = anim[_animName[i]].length;
			}
		}
		_ammoCount = param.ammoCount;
		AfterUpgrade();
		NextPhase();
	}
	
	/// <summary>
	/// Entry i is the clip for phase i; Init, NextPhase, LateUpdate and Victory all look clips up
	/// through this array.
	/// </summary>
	protected static readonly string[] _animName = {
		"idle",
		"at_start",
		"aim_loop",
		"at",
		"at_loop",
		"at_end",
		"rel_start",
		"rel_loop",
		"rel_end",
		"victory"
		};

	public void AfterUpgrade () {
		_upgradeValue = Upgrade.GetValue(upgradeEntity);
	}
	
	public virtual bool HitTest (Vector2 position) {
		if (_phase == PLANT_PHASE.VICTORY) return false;
		// The point is taken relative to the plant, so _hitRect moves with it.
		Vector2 c = new Vector2(position.x - transform.position.x, position.y - transform.position.y);
		return _hitRect.Contains(c);
	}

	public virtual void Aim (Vector2 position) {
		if (_phase == PLANT_PHASE.VICTORY) return;
		// Aiming is accepted from idle through the aim loop; an idle plant starts its aim
		// animation with a crossfade.
		if ((byte)_phase >= (byte)PLANT_PHASE.IDLE && (byte)_phase <= (byte)PLANT_PHASE.AIM_LOOP) {
			if (_phase == PLANT_PHASE.IDLE) {
				_time = 0f;
				NextPhase(true);
			}
			Vector2 cen = new Vector2(transform.position.x, transform.position.y + CONST.CELL_RADIUS);
			// The target must be at least 1.2 cell radii to the right of a point one radius above
			// the plant, and at least 2 radii away. With a radius of 1, a point 1.5 to the right
			// at that height passes the first test but not the second (2.25 < 4), so the previous
			// aim is kept.
			if (position.x - cen.x >= CONST.CELL_RADIUS * 1.2f) {
				if ((position - cen).sqrMagnitude >= 4f * CONST.CELL_RADIUS * CONST.CELL_RADIUS) _aimPosition = position;
			}
		}
	}

	public virtual void Shot () {
		if (_phase == PLANT_PHASE.VICTORY) return;
		// In the aim loop the attack starts at once; during aim start the shot is only queued
		// through _mustShot.
		if ((byte)_phase >= (byte)PLANT_PHASE.AIM_START && (byte)_phase <= (byte)PLANT_PHASE.AIM_LOOP) {
			if (_phase == PLANT_PHASE.AIM_LOOP) {
				_time = 0f;
				NextPhase(true);
			} else _mustShot = true;
		}
		// A shot during a reload shows the bubble once, until _canBuble is reset.
		if ((byte)_phase >= (byte)PLANT_PHASE.RELOAD_START && (byte)_phase < (byte)PLANT_PHASE.RELOAD_END && _canBuble) {
			_buble = BubleText.Create(transform.position + new Vector3(.3f, .6f), "Reloading!", true);
			_canBuble = false;
		}
	}
	
	public virtual void Shot (bool quake) {
		Shot();
	}
	
	public virtual BaseAmmo MakeShot () {
		BaseAmmo bullet = (BaseAmmo)Instantiate(ammo);
		bullet.transform.position = mouth.position;
		// Parented to the plant's parent, so the bullet sits beside the plant and does not move
		// with it.
		bullet.transform.parent = transform.parent;
		if (! (this is Peas)) APvDZ_Progress.ResetParam(ACHIEVEMENT.PEAS_AMMO);
		return bullet;
	}
	
	protected virtual void RotateHead () {
	}

	public virtual void LateUpdate () {
		if (upgrade != null && upgrade.Length > 0) {
			// Upgrade meshes are hidden by scaling them to zero: the first needs an upgrade value
			// of at least 1, the second at least 2.
			if (_upgradeValue < 1 && upgrade[0] != null) upgrade[0].localScale = Vector3.zero;
			if (_upgradeValue < 2 && upgrade.Length > 1 && upgrade[1] != null) upgrade[1].localScale = Vector3.zero;
		}
		if (_phase == PLANT_PHASE.VICTORY) return;
		// A negative _currentAnimPos means no saved position; the first paused frame saves the
		// clip time and stops the animation, and later paused frames do nothing more.
		if (GameLogic.isPause && !GameLogic.isStartingLevel) {
			if (_currentAnimPos < 0f) {
				_currentAnimPos = anim[_animName[(int)_phase]].time;
				anim.Stop();
			}
			return;
		}
		RotateHead();
		// On the first unpaused frame the clip restarts at the saved time and the marker is
		// cleared.
		if (_currentAnimPos >= 0f) {
			anim.Play(_animName[(int)_phase]);
			anim[_animName[(int)_phase]].time = _currentAnimPos;
			_currentAnimPos = -1f;
		}
		UpdatePhase();
	}
	
	float _currentAnimPos = -1f;
	
	protected virtual void UpdatePhase () {
		_time += Time.deltaTime;
		if (_time >= param.phaseLength[(int)_phase]) {
			_time -= param.phaseLength[(int)_phase];
			// Idle and an aim loop with no pending shot are stepped back one phase, so NextPhase's
			// increment repeats them.
			if (_phase == PLANT_PHASE.IDLE) _phase = PLANT_PHASE.NO;
			if (_phase == PLANT_PHASE.AIM_LOOP && !_mustShot) _phase = PLANT_PHASE.AIM_START;
			NextPhase();
		}
	}
	
	void NextPhase () {
		NextPhase(false);
	}

	/// <summary>
	/// Runs when a phase ends: the switch does the end-of-phase work for attack and reload, then
	/// the phase moves up by one, and the switch's own changes decide where that step lands.
	/// </summary>
	protected virtual void NextPhase (bool blend) {
		switch (_phase) {
		case PLANT_PHASE.ATTACK:
			// With attackLoopCount 3: ATTACK fires shot 1 and sets the counter; the loop then
			// fires shots 2, 3 and 4 as the counter drops to 0, and moves on to the attack end.
			// That is four shots for one round of ammo; with a count of 0 the loop is skipped
			// after a single shot.
			if (param.attackLoopCount > 0) {
				_attackLoopCount = param.attackLoopCount;
			} else _phase = PLANT_PHASE.ATTACK_LOOP;
			_ammoCount--;
			_mustShot = false;
			MakeShot();
			break;
		case PLANT_PHASE.ATTACK_LOOP:
			if ((-- _attackLoopCount) > 0) {
				_phase = PLANT_PHASE.ATTACK;
			}
			MakeShot();
			break;
		case PLANT_PHASE.RELOAD_START:
			// A bonus reload or a zero loop count jumps past the reload loop straight to the
			// reload end.
			if (param.reloadLoopCount > 0 && !Bonuses.isReload) {
				_reloadLoopCount = param.reloadLoopCount;
				if (Upgrade.IsAddDamage()) {
					int addDamageCut = 0;
					if (GetType() == typeof(SunflowerAG)) {
						addDamageCut = 2;
					} else if (GetType() == typeof(Tomato)) {
						addDamageCut = 2;
					} else if (GetType() == typeof(Corn)) {
						addDamageCut = 3;
					} else if (GetType() == typeof(Peas)) {
						addDamageCut = 1;
					} else if (GetType() == typeof(Cucumber)) {
						addDamageCut = 2;
					} else if (GetType() == typeof(Pumpkin)) {
						addDamageCut = 3;
					} else if (GetType() == typeof(Pepper)) {
						addDamageCut = 3;
					}
					// Both cuts are floored at 1 loop: Corn with 6 reload loops and both upgrades
					// goes 6 to 3 to 1.
					_reloadLoopCount = (byte)Mathf.Max(1, _reloadLoopCount - addDamageCut);
				}
				int gadgetCut = 0;
				if (GetType() == typeof(SunflowerAG)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.SUNFLOWER)) {
						gadgetCut = 0;
					}
				} else if (GetType() == typeof(Tomato)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.TOMATO)) {
						gadgetCut = 0;
					}
				} else if (GetType() == typeof(Corn)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.CORN)) {
						gadgetCut = 3;
					}
				} else if (GetType() == typeof(Peas)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.PEAS)) {
						gadgetCut = 0;
					}
				} else if (GetType() == typeof(Cucumber)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.CUCUMBER)) {
						gadgetCut = 0;
					}
				} else if (GetType() == typeof(Pumpkin)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.PUMPKIN)) {
						gadgetCut = 3;
					}
				} else if (GetType() == typeof(Pepper)) {
					if (Upgrade.IsGadget(UPGRADE_ENTITY.PEPPER)) {
						gadgetCut = 3;
					}
				}
				_reloadLoopCount = (byte)Mathf.Max(1, _reloadLoopCount - gadgetCut);
			} else _phase = PLANT_PHASE.RELOAD_LOOP;
			break;
		case PLANT_PHASE.RELOAD_LOOP:
			// An active reload bonus ends the loop early; the bubble is hidden once the loop is
			// finished.
			if ((-- _reloadLoopCount) > 0 && !Bonuses.isReload) {
				_phase = PLANT_PHASE.RELOAD_START;
			} else {
				if (_buble != null) _buble.Hide();
			}
			break;
		}
		_phase = (PLANT_PHASE)(((int)_phase) + 1);
		// Stepping past the reload end lands on VICTORY, which is turned into a fresh idle with
		// full ammo, so the victory pose itself is entered through Victory().
		if (_phase == PLANT_PHASE.VICTORY) {
			_phase = PLANT_PHASE.IDLE;
			_ammoCount = param.ammoCount;
			_canBuble = true;
		}
		// Reaching the reload start with ammo left skips the reload and returns to idle; the 15 s
		// bubble appears only on location 0 levels below 5.
		if (_phase == PLANT_PHASE.RELOAD_START) {
			if (_ammoCount > 0)
				_phase = PLANT_PHASE.IDLE;
			else {
				PlaySound(relSound);
				if (GameLogic.curentLocationNumber == 0 && GameLogic.curentLevelNumber < 5) {
					_buble = BubleText.Create(transform.position + new Vector3(.3f, .6f), "Reloading!", true, 15f);
					_canBuble = false;
				}
			}
		}
		// A queued shot skips the aim loop: the nested NextPhase steps straight on into the
		// attack.
		if (_phase == PLANT_PHASE.AIM_LOOP && _mustShot) {
			_mustShot = false;
			NextPhase();
			return;
		}
		// Zero-length phases are passed over recursively, keeping the same blend choice.
		if (param.phaseLength[(int)_phase] <= 0) {
			NextPhase(blend);
			return;
		}
		// The fade time is speed × length × 0.125, for example 2 × 0.5 s × 0.125 = 0.125 s.
		if (blend)
			anim.CrossFade(_animName[(int)_phase], anim[_animName[(int)_phase]].speed * anim[_animName[(int)_phase]].length * .125f);
		else
			anim.Play(_animName[(int)_phase]);
		// Starts the clip at the carried-over time, scaled to the clip's own playback speed.
		anim[_animName[(int)_phase]].time = _time * anim[_animName[(int)_phase]].speed;
	}
	
	/// <summary>
	/// Forces a reload from outside the normal cycle and restarts phase timing from zero.
	/// </summary>
	public virtual void StartReload () {
		_phase = PLANT_PHASE.RELOAD_START;
		_time = 0f;
		anim.Play(_animName[(int)_phase]);
		PlaySound(relSound);
	}
	
	public virtual void ShowAim () {
		if (_phase != PLANT_PHASE.AIM_LOOP) return;
	}

	public virtual void Awake () {
		// Some plant types get an instantiated gadget glow as a child when their gadget upgrade is
		// owned; the Pumpkin glow sits higher and is 1.5 times larger.
		bool hasGadget = false;
		if (GetType() == typeof(SunflowerAG)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.SUNFLOWER)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Tomato)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.TOMATO)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Corn)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.CORN)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Peas)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.PEAS)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Cucumber)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.CUCUMBER)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Pumpkin)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.PUMPKIN)) {
				hasGadget = true;
			}
		} else if (GetType() == typeof(Pepper)) {
			if (Upgrade.IsGadget(UPGRADE_ENTITY.PEPPER)) {
				hasGadget = true;
			}
		}
		if (hasGadget) {
			glow = (GameObject)Instantiate(gadget);
			glow.transform.parent = transform;
			glow.transform.localPosition = new Vector3(0, -0.4f, 0.2f);
			if (GetType() == typeof(Pumpkin)) {
				glow.transform.localPosition = new Vector3(0, 0.2f, 0.2f);
				glow.transform.localScale = glow.transform.localScale * 1.5f;
				}
		}
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * SIZE;
		// Paired with the removal in OnDestroy, so the callback is not left pointing at a
		// destroyed plant. Init runs here, so param and anim must already be assigned.
		CameraDebug.onPostRenderCallback += ShowAim;
		Init();
	}
	
	public virtual void OnDestroy () {
		CameraDebug.onPostRenderCallback -= ShowAim;
	}
	
	protected virtual void InitParameters () {
		_hitRect = new Rect(-CONST.CELL_RADIUS * 1f, -CONST.CELL_RADIUS * .5f, CONST.CELL_RADIUS * 1.5f, CONST.CELL_RADIUS * 1.5f);
	}

	public virtual void ShowTraectory () {
	}
	
	public virtual void Victory () {
		// Once the phase is VICTORY, HitTest, Aim, Shot and LateUpdate return early, freezing the
		// plant in this pose.
		_phase = PLANT_PHASE.VICTORY;
		anim.Play(_animName[(int)_phase]);
		if (_buble != null) _buble.Hide();
	}
	
	/// <summary>
	/// Builds a child audio object on demand; the sound falls off linearly to silence at 20 units.
	/// </summary>
	void AddAudio () {
		GameObject go = new GameObject("Sound");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		_audio = go.AddComponent(typeof(ZeroZed)) as ZeroZed;
		AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;
		source.maxDistance = 20f;
		source.rolloffMode = AudioRolloffMode.Linear;
	}
	
	/// <summary>
	/// All clips share one source, so a new sound cuts off the one before it; a null clip still
	/// creates the source but plays nothing.
	/// </summary>
	protected void PlaySound (AudioClip clip) {
		if (_audio == null) AddAudio();
		if (clip != null) {
			_audio.audio.clip = clip;
			_audio.audio.Play();
		}
	}
}
