/*
 * Runs a boss whose reactions are timed animations with sounds, and whose skin texture shifts at
 * 75, 50 and 25 percent health. _animTimeLeft is a lock: while it is positive, no new reaction
 * starts. PhaseUpdate counts it down, returns to idle, and after death waits for the death clip
 * before ending the game. The static _this lets AirHelp trigger a reaction from outside the
 * instance. ChangeState is left empty.
 */
using UnityEngine;

public class Captain : DefaultBoss {

	public AudioClip[] sounds;
	private int _dmg;
	private float _animTimeLeft;
	private float _timeIdle;
	/// <summary>
	/// Health is bucketed into tenths to decide when a hit counts as big enough for a hurt
	/// reaction.
	/// </summary>
	private const float step = 0.1f;
	private float[] _percent = new float[] { 0.75f, 0.5f, 0.25f };
	
	private static Captain _this = null;
	protected static readonly string[] _animName = new string[] { "idle", "idle4", "idle2", "idle3", "death" };
	protected override string[] animName { get { return _animName;} }
	
	public override void Init ()
	{
		base.Init();
		this.animLength = new float[this.animName.Length];
		// Loops over exactly five clips; a missing clip gets length 0, so its reaction ends on the
		// next update.
		for( byte i=0; i<5; i++ )
			if( this.anim[this.animName[i]] != null )
				this.animLength[i] = this.anim[this.animName[i]].length;
			else
				this.animLength[i] = 0;
	}

	public override void Awake ()
	{
		base.Awake ();
		// The most recently woken captain becomes the one AirHelp talks to.
		_this = this;
		this.PlayAnim(0, 0f);
	}

	public override void OnDestroy ()
	{
		// The static is cleared only if it still points here, so a newer captain's registration is
		// not erased.
		if( _this == this ) Captain._this = null;
		base.OnDestroy ();
	}
	
	public override void ApplyDamage (float value, bool burn)
	{
		// Compares tenths before and after the hit. For example, 0.87 gives bucket 8 and 0.79
		// gives 7, so a change plays "idle4" with sounds[2] unless a reaction is already running.
		int stepI = Mathf.FloorToInt( this._health / this.healthMax / step );
		base.ApplyDamage (value, false);
		if( this._health <= 0 ) return;
		int stepINext = Mathf.FloorToInt( this._health / this.healthMax / step );
		if( stepI != stepINext ) if( this._animTimeLeft <= 0 ) {
			this._audio.audio.clip = this.sounds[2];
			this._audio.audio.Play();
			this._animTimeLeft = this.PlayAnim( 1, 0f );
		}
		if( this._dmg < this._percent.Length ) {
			if( this._health / this._healthMax < this._percent[this._dmg] ) {
				this._dmg++;
				// Without a skinned mesh the stage counter still advances, but the texture is left
				// unchanged.
				if( this.smr == null ) return;
				// The shared mesh is cloned before its UVs are edited, and the clone replaces it
				// on this renderer.
				Mesh newMesh = (Mesh) Object.Instantiate( this.smr.sharedMesh );
				Vector2[] meshUV = newMesh.uv;
				for( int i=0; i<meshUV.Length; i++ ) {
					// The UV shifts add up: (+0.5, 0), then (0, +0.5), then (+0.5, +0.5) relative
					// to the original UVs.
					switch( this._dmg ) {
						case 1 : meshUV[i] += Vector2.right * 0.5f;
								break;
						case 2 : meshUV[i] += new Vector2(-0.5f, 0.5f);
								break;
						case 3 : meshUV[i] += Vector2.right * 0.5f;
								break;
					}
				}
				newMesh.uv = meshUV;
				this.smr.sharedMesh = newMesh;
			}
		}
	}

	protected override void Death ()
	{
		CameraDebug.Shake();
		// The death clip length is stored so PhaseUpdate can wait for it before calling GameOver.
		this._animTimeLeft = this.PlayAnim( 4, 0f );
	}
	
	protected override void PhaseUpdate ()
	{
		base.PhaseUpdate ();
		if( this._health <= 0 ) {
			this._animTimeLeft -= Time.deltaTime;
			if( this._animTimeLeft <= 0 ) GameLogic.GameOver( true );
		} else if( this._animTimeLeft > 0 ) {
			this._animTimeLeft -= Time.deltaTime;
			if( this._animTimeLeft <= 0 )
				this.PlayAnim(0, 0f);
		} else {
			this._timeIdle += Time.deltaTime;
			// After 15 seconds without any reaction, "idle3" plays with sounds[1] and the idle
			// timer resets.
			if( this._timeIdle >= 15f ) {
				this._animTimeLeft = this.PlayAnim( 3, 0f );
				this._timeIdle = 0f;
				this._audio.audio.clip = this.sounds[1];
				this._audio.audio.Play();
			}
		}
	}
	
	protected override void ChangeState ()
	{
		//don't chenge state
	}
	
	public static void AirHelp()
	{
		// Does nothing when no captain exists or a reaction is already playing.
		if( Captain._this != null ) if( Captain._this._animTimeLeft <= 0 )  {
			Captain._this._animTimeLeft = Captain._this.PlayAnim( 2, 0f );
			Captain._this._audio.audio.clip = Captain._this.sounds[0];
			Captain._this._audio.audio.Play();
		}
	}
}
