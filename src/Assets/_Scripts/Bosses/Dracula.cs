/*
 * Runs a boss through a phase machine, where each phase plays the animation whose index equals its
 * enum value. PhaseUpdate calls NextPhase each time _time passes the current clip length. Idle
 * repeats a random number of times, then plays one of three flourishes with a sound. Normal
 * ApplyDamage is ignored; ApplyDamageBoss deals the damage and plays a hurt reaction at 75, 50 and
 * 25 percent health. Death plays its clip, then spawns a particle effect, then ends the game.
 */
using UnityEngine;

public class Dracula : DefaultBoss {

	public AudioClip[] sounds;
	private int _idleLoopCount = 0;
	private DRACULA_PHASE _phase = DRACULA_PHASE.NO;
	public ParticleEmitter fx;
	private int _dmg;
	private float[] _percent = new float[] { 0.75f, 0.5f, 0.25f };
	
	protected static readonly string[] _animName = new string[] { "idle", "idle1", "idle2", "idle3", "idle4", "death", "escape" };
	protected override string[] animName { get { return _animName;} }
	
	public override void Init ()
	{
		base.Init();
		// A missing clip gets 0.5 seconds, so phases still advance on a timer.
		this.animLength = new float[7];
		for( byte i=0; i<7; i++ )
			if( this.anim[this.animName[i]] != null )
				this.animLength[i] = this.anim[this.animName[i]].length;
			else
				this.animLength[i] = 0.5f;
		// Random.value is in 0 to 1 inclusive, so idle repeats 6 to 12 times; 12 happens only when
		// it returns exactly 1.
		this._idleLoopCount = 6 + (int) (Random.value*6f);
		// Moves from NO to IDLE and starts the idle clip.
		this.NextPhase();
	}
	
	protected override void PhaseUpdate()
	{
		if( this._time >= this.animLength[this._currentAnim] ) {
			// The leftover time is kept rather than zeroed and passed to PlayAnim, so the next
			// clip starts in step.
			this._time -= this.animLength[this._currentAnim];
			NextPhase();
		}
	}
	
	private void NextPhase()
	{
		switch( this._phase ) 
		{
			case DRACULA_PHASE.NO : this._phase = DRACULA_PHASE.IDLE;
									break;
			case DRACULA_PHASE.IDLE : 
									float dice = Random.value;
									// The counter drops once per idle loop; when it reaches 0, a
									// flourish plays and the count is redrawn.
									if( (this._idleLoopCount-=1) <= 0 ) {
										this._idleLoopCount = 6 + (int) (Random.value*6f);
										// Below 0.33 gives IDLE_1 with sounds[0], below 0.66 gives
										// IDLE_2 with sounds[1], and otherwise IDLE_4 with
										// sounds[3]. IDLE_3 is left for the hurt reaction.
										this._phase = dice < 0.33f ? DRACULA_PHASE.IDLE_1 : dice < 0.66f ? DRACULA_PHASE.IDLE_2 : DRACULA_PHASE.IDLE_4;
										this.PlaySound( this.sounds[ this._phase == DRACULA_PHASE.IDLE_1 ? 0 :
													this._phase == DRACULA_PHASE.IDLE_2 ? 1 : 3 ] );
									}
									break;
			case DRACULA_PHASE.IDLE_1 : this._phase = DRACULA_PHASE.IDLE;
										break;
			case DRACULA_PHASE.IDLE_2 : this._phase = DRACULA_PHASE.IDLE;
										break;
			case DRACULA_PHASE.IDLE_3 : this._phase = DRACULA_PHASE.IDLE;
										break;
			case DRACULA_PHASE.IDLE_4 : this._phase = DRACULA_PHASE.IDLE;
										break;
			case DRACULA_PHASE.DEATH : this._phase = DRACULA_PHASE.DEATH_END;
										// The prefab reference is replaced by the spawned
										// instance, which is attached at the boss origin.
										this.fx = (ParticleEmitter) Object.Instantiate( this.fx );
										this.fx.transform.parent = this.transform;
										this.fx.transform.localPosition = Vector3.zero;
										break;
			// Returns before PlayAnim, since the game is over.
			case DRACULA_PHASE.DEATH_END : GameLogic.GameOver( true );
											return;
			case DRACULA_PHASE.ALL : Debug.LogError("CRITICAL ERROR!!!!");
							break;
		}
												
		this.PlayAnim( (int) this._phase, this._time );
	}

	/// <summary>
	/// Hits through the normal damage path are ignored; health only changes through
	/// ApplyDamageBoss.
	/// </summary>
	public override void ApplyDamage (float value, bool burn)
	{
		
	}
	
	public override void ApplyDamageBoss (float value)
	{
		base.ApplyDamage (value, false);
		if( this._health <= 0 ) return;
		if( this._dmg < this._percent.Length ) {
			if( this._health/this.healthMax < this._percent[this._dmg] ) {
				this._dmg++;
				// A hurt reaction only interrupts plain idle. During a flourish or death, the
				// threshold is still used up but no reaction plays.
				if( this._phase == DRACULA_PHASE.IDLE ) {
					this._phase = DRACULA_PHASE.IDLE_3;	
					// Time restarts so the hurt clip plays from its start; when it ends, NextPhase
					// returns to IDLE.
					this._time = 0f;
					this.PlayAnim( (int) this._phase, this._time );
					this.PlaySound( this.sounds[2] );
				}
			}
		}
	}

	protected override void Death ()
	{
		Debug.Log("Dracula Death");
		this._phase = DRACULA_PHASE.DEATH;	
		this._time = 0f;
		this.PlayAnim( (int) this._phase, this._time );
	}
	
	public override TorreNor.Box _GetCollider ()
	{
		// The box is lopsided: 0.7 cell radii left of x, 0.4 right, and 1.8 tall from the boss y.
		return new TorreNor.Box( new Vector2(this.transform.position.x-0.7f*CONST.CELL_RADIUS, this.transform.position.y), 
				new Vector2(this.transform.position.x+0.4f*CONST.CELL_RADIUS, this.transform.position.y+1.8f*CONST.CELL_RADIUS) );
	}
}
