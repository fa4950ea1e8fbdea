/*
 * Implements a plant that jumps onto a shelf cell instead of firing ammo, and explodes where it
 * lands. Aim picks the nearest shelf cell and shows an arrow there. Shot starts the jump and sizes
 * the flight phase to the distance. UpdatePhase moves the plant along an arc during AIM_LOOP,
 * holds it at the target while attacking, and repeats the attack while enemies touch its node.
 * NextPhase triggers the explosion at ATTACK_END and puts the plant back on its start position
 * once reload begins. A zero _startPosition means the start has not been recorded yet, and a zero
 * _targetPosition means there is no valid target.
 */
using UnityEngine;

#region Pumkin
public class Pumpkin : BasePlant {
	public Renderer  arrow;
	Node _node;
	bool _isSuper;
	
	/// <summary>
	/// Limits how many times ATTACK_LOOP repeats before the attack ends; reset to 8 after each
	/// explosion.
	/// </summary>
	int _visibleCount = 8;

	public SkinnedMeshRenderer   smr;
	public Mesh[]   meshes;

	public AudioClip jumpStart;
	public AudioClip jumpEnd;

	Vector3 _startPosition = Vector3.zero;  // start position on plant was placed
	Vector3 _targetPosition = Vector3.zero;     // target position which need to be arrow
	/// <summary>
	/// Starts at 1, so the first super explosion happens on the third landing; after a super, it
	/// takes four more landings.
	/// </summary>
	protected int _ammoNumber = 1;

	public override bool HitTest(Vector2 position)	// do update hitTest only after flight
	{
		Vector2 localFromCenter = new Vector2(position.x - transform.position.x, position.y -transform.position.y);
		// Once a start position has been recorded, hits are tested around the original spot, so
		// the plant can still be tapped while it is away.
		if ( this._startPosition != Vector3.zero )
			localFromCenter = new Vector2(position.x - this._startPosition.x, position.y -this._startPosition.y);
		return _hitRect.Contains( localFromCenter );
	}

	enum PUMPKIN_SOUND {JUMP_START, JUMP_END};
	public override void Init() {
		param = new PlantParameter( 0, 7, 1, 0, 0 );
		for (byte i=0; i<_animName.Length; ++i)
			if ( anim[_animName[i]] ) {
				param.phaseLength[i] = anim[_animName[i]].length;
				// Only the phase just after RELOAD_START is lengthened by 1.5×, and its clip is
				// slowed by the same factor so they stay in step.
				if (i == (byte)PLANT_PHASE.RELOAD_START + 1) {
					param.phaseLength[i] *= 1.5f;
					anim[_animName[i]].speed /= 1.5f;
				}
			}
		_ammoCount = param.ammoCount;
		NextPhase(false);
		AfterUpgrade();
	}
	
	protected override void UpdatePhase() {
		this._time += Time.deltaTime;
		if (this._time >= param.phaseLength[(int)this._phase]) {
			// Subtracting the phase length, instead of zeroing the timer, carries the overshoot
			// into the next phase.
			this._time -= param.phaseLength[(int)this._phase];
			if ( this._phase == PLANT_PHASE.IDLE ) {
				// IDLE is rewritten to NO before NextPhase advances, so the cycle continues from
				// the phase after NO.
				this._phase = PLANT_PHASE.NO;
			}
			else if (this._phase == PLANT_PHASE.ATTACK_LOOP) {
				if (--this._visibleCount > 0) {
					// Going back to ATTACK lets NextPhase step forward from there again, repeating
					// the attack until _visibleCount reaches 0.
					this._phase = PLANT_PHASE.ATTACK;
				}
			} 
			NextPhase(false);
		}
				
		// recalculate 'localPosition' value for current phase
		
		var t = this._time / param.phaseLength[(int)this._phase];
		if (this._phase == PLANT_PHASE.AIM_LOOP) {
			transform.position = (1-t) * this._startPosition + t * this._targetPosition;
			// The arc peaks at t = 0.5 with height 0.25×10×phaseLength[2] cells, for example 2
			// cell heights when the phase lasts 0.8; longer jumps therefore go higher.
			transform.position += ( t*(1-t) * Vector3.up * CONST.CELL_SIZE.y*10 * param.phaseLength[2]) + Vector3.forward * -7f;
		}
		else if ( this._phase >= PLANT_PHASE.ATTACK  &&  this._phase <= PLANT_PHASE.ATTACK_END ) {
			transform.position = this._targetPosition + Vector3.forward * -7f;
		}
		else if (this._startPosition != Vector3.zero) {
			transform.position = this._startPosition;
		}
		
		if (this._phase == PLANT_PHASE.ATTACK_LOOP) {
			foreach (BaseEnemy enemy in BaseEnemy.all) {
				if ( enemy.PumpkinCollide( this._node ) ) {
					// Touching an enemy ends the loop at once and starts the next phase with
					// blending.
					this._time = 0;
					NextPhase( true );
					break;
				}
			}
		}
	}
	
	public override BaseAmmo MakeShot() {
		return null;
	}
	
	public override void Aim( Vector2 position ) {
		if (this._phase == PLANT_PHASE.IDLE) {
			this._targetPosition = (Vector3)position;
			bool canPlace = false;
			// Squared distances are compared, and only columns 2 to 11 are eligible.
			float minLength = int.MaxValue;
			foreach ( Shelf shelf in Shelf.all ) {
				for (int i=shelf.x; i<shelf.x+shelf.width; i++) {
					var length = position -(Vector2)PathClass.XYToCellCenter(i, shelf.y + 0.5f);
					var currentLength = length.sqrMagnitude;
					if ( i >= 2 && i <= 11 && currentLength < minLength ) {
						minLength = currentLength;
						this._node = new Node( i, shelf.y, shelf );
						canPlace = true;
					}
				}
			}
			
			if (!canPlace) {
				// Without an eligible cell, the target is cleared, so the next Shot will not jump.
				this._targetPosition = Vector3.zero;
				arrow.enabled = false;
				return;
			}
			
			arrow.enabled = true;
			this._targetPosition.x = PathClass.XToCellCenterX( this._node.x );
			// The landing point is 0.15 cell below the cell center, and the arrow is drawn 0.15
			// cell above it, at the center itself.
			this._targetPosition.y = PathClass.YToCellCenterY( this._node.y ) - 0.15F * CONST.CELL_SIZE.y;
			arrow.transform.position = this._targetPosition + 0.15F * CONST.CELL_SIZE.y * Vector3.up;
			if (this._startPosition == Vector3.zero) {
				// Only the first aim records the start, so later aims do not overwrite the home
				// position.
				this._startPosition = transform.position;
			}
			this._targetPosition.z = this._startPosition.z;
		}
	}
	
	public override void Shot() {
		if ( this._phase == PLANT_PHASE.IDLE && this._targetPosition != Vector3.zero) {
			this._time = 0;
			param.phaseLength[2] = anim[_animName[2]].length *
				(this._targetPosition - this._startPosition).magnitude / CONST.CELL_RADIUS * 2;
			anim[_animName[2]].speed = anim[_animName[2]].length / param.phaseLength[2];
			this.NextPhase( true );
		}
		arrow.enabled = false;
		Debug.Log("Shot");
		// The reloading bubble appears only once until _canBuble is set again.
		if ( this._phase >= PLANT_PHASE.RELOAD_START  &&  this._phase < PLANT_PHASE.RELOAD_END  &&  this._canBuble )
		{
			_buble = BubleText.Create( transform.position + new Vector3(0.3F, 0.6F), "Reloading!", true );
			this._canBuble = false;
		}
	}
	
	public override void Shot( bool quake ) {
		Debug.Log("Shot quake");
		// A quake only hides the arrow; any other call falls back to the base behavior.
		if (quake)
			arrow.enabled = false;
		else
			base.Shot( quake );
	}
	
	// force start of reload
	public override void StartReload() {
		// Ignored while the plant is jumping or attacking. Otherwise reload is forced without
		// calling NextPhase, so no explosion is triggered.
		if (_phase >= PLANT_PHASE.AIM_START  &&  _phase < PLANT_PHASE.RELOAD_START) return;
		this._phase = PLANT_PHASE.RELOAD_START;
		this._time = 0;
		this.anim.Play( _animName[(int)_phase] );
	}
	
	protected override void NextPhase( bool blend ) {
		if (this._phase >= PLANT_PHASE.RELOAD_START) {
			// Clearing the target from reload onward means that leaving IDLE again requires a
			// fresh Aim.
			this._targetPosition = Vector3.zero;
			base.NextPhase( blend );
			return;
		}
		if (this._phase == PLANT_PHASE.ATTACK_END) {
			var npcNum = 0;
			// Base damage depends on the upgrade level, with 1.01 more when extra damage is
			// unlocked.
			var demage = Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN) < 1 ? 4.01F : 6.01F;
			if (Upgrade.IsAddDamage() ) demage += 1.01f;
			if ( this._isSuper ) {
				demage *= 2;
				// A super explosion doubles the damage, uses a radius 1.5× larger, and calls
				// MakeDamage directly, so Boom's own prefab effect is not spawned.
				npcNum = Boom.MakeDamage( transform.position, 1.4F*CONST.CELL_RADIUS*1.5F, demage, true );
				var eff = (GameObject)Instantiate( Prefabs.fertelizerEffect[4] );
				eff.transform.parent = transform.parent;
				eff.transform.position = this.transform.position;
				ComicsText.Appearance( (Vector2)transform.position, COMICS_TEXT.KABOOM );
				if (npcNum >= 4)
					APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.RED_PUMPKIN );
			}
			else
				npcNum = Boom.Show( transform.position, 1.4F*CONST.CELL_RADIUS, demage, true, 0, true );

			_visibleCount = 8;
			// A super explosion is only enabled when _upgradeValue exceeds 1.
			if (++this._ammoNumber >= 4) {
				this._ammoNumber = 0;
				this._isSuper = _upgradeValue > 1;
				this.SetSuperMaterial( this._isSuper );
			}
			else {
				this._isSuper = false;
				this.SetSuperMaterial( false );
			}
			if (this._phase ==  PLANT_PHASE.VICTORY)
				return;
		}
		this._phase = (PLANT_PHASE)( (int)this._phase + 1);
		if (_phase != PLANT_PHASE.AIM_START)
			this.anim.Play( _animName[(int)_phase] );
		else
			this.anim.CrossFade( _animName[(int)_phase], anim[_animName[(int)_phase]].speed*anim[_animName[(int)_phase]].length*0.125f );

		// make sound an effect
		if ( this._phase == PLANT_PHASE.AIM_START )
			PlaySound( PUMPKIN_SOUND.JUMP_START );
		else if ( this._phase == PLANT_PHASE.ATTACK )
			PlaySound( PUMPKIN_SOUND.JUMP_END );
	}

	void SetSuperMaterial( bool isSuper ) {
		// meshes needs at least two entries: index 0 is the normal mesh and index 1 the super one.
		smr.sharedMesh = meshes[ isSuper ? 1 : 0];
	}

	void PlaySound(PUMPKIN_SOUND sound ) {
		switch (sound) {
		case PUMPKIN_SOUND.JUMP_START:
			// Passes the matching clip to the clip-based PlaySound overload.
			PlaySound( this.jumpStart );
			break;
		case PUMPKIN_SOUND.JUMP_END:
			PlaySound( this.jumpEnd );
			break;
		}

	}
	
	public override void Victory() {
		if ( _startPosition != Vector3.zero )
			transform.position = _startPosition;
		base.Victory();
	}
}
#endregion
