/*
 * Runs a flying enemy that enters from the right and drops ground enemies at pre-chosen columns.
 * It then escapes along a curve, or when killed, falls along a curve and explodes on any ground
 * enemy it hits. Init picks the drop columns and PhaseUpdate drives the current phase. StartMove,
 * StartDescent, StartEscape and StartDeath switch phases, reset _time and start the matching clip.
 * While slowed, the flying phases move at half speed and the "mov" and "at" clips run at half
 * their saved speeds.
 */
using UnityEngine;

public class PilotBase : BaseEnemy
{
	protected float _speed;
	private bool wasView;
	private int _descentCount;
	/// <summary>
	/// Counts down from 6 as the pilot passes columns, so each column index is checked once.
	/// </summary>
	private int _descentIndex = 6;
	private bool[] descentPosition = new bool[6];
	private Vector3 _startEscapePosition = Vector3.zero;
	private Vector3 _startEscapeVelocity = Vector3.zero;
	private Vector3 _startDeathPosition = Vector3.zero;
	private Vector3 _startDeathVelocity = Vector3.zero;
	
	protected static readonly string[] _animName = new string[] { "mov", "at", "death", "death_loop" };
	protected override string[] animName { get { return _animName; } }
	
	protected PILOT_PHASE _phase = PILOT_PHASE.NO;
	
	private float[] _animSpeed;

	public override void Init ()
	{
		base.Init();
		this.animLength = new float[4];
		for( byte i=0; i<4; i++ ) 
			if( this.anim[PilotBase._animName[i]] != null )
				this.animLength[i] = this.anim[PilotBase._animName[i]].length;
			else
				this.animLength[i] = 0f;
		this._descentCount = GameLogic.descentParameter.count;
		// Picks descentParameter.count distinct columns out of six; a repeated pick undoes the i++
		// and retries.
		for( int i=0; i<GameLogic.descentParameter.count; i++ ) {
			// Min keeps j at 5 when Random.value returns exactly 1.
			int j = Mathf.Min((int) (Random.value * this._descentIndex), this._descentIndex - 1);
			if( !this.descentPosition[j] ) {
				this.descentPosition[j] = true;
			} else {
				i--;
			}
		}
	}
	
	public override void Appearance ()
	{
		// Spawns at the centre of column 12, bottom of row 0, at z 0.05.
		this.transform.position = new Vector3( PathClass.XToCellCenterX( 12f ), PathClass.YToCellBottomY( 0f ), 0.05f );
		StartMove();
		this.transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		// Registered for flying-enemy depth sorting; OnDestroy unregisters it.
		EnemyDepthSort.AddFly( this.transform );
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		EnemyDepthSort.RemoveFly( this.transform );
	}
	
	protected override void PhaseUpdate()
	{
		switch( this._phase )
		{
		case PILOT_PHASE.MOVE:
			// Moves left by speed cell widths per second, scaled by GetCoef.
			this.transform.position -= this._speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * this.GetCoef();
			if( this.transform.position.x < PathClass.XToCellCenterX(-2f) )
				Object.Destroy( this.gameObject );
			// The check window is between the centres of columns _descentIndex+2.25 and +3.25.
			// With index 6, the window is 8.25 to 9.25. Entering it decrements the index to 5
			// whether or not a drop happens there, and drops only if descentPosition[5] was
			// chosen.
			if( this.transform.position.x < PathClass.XToCellCenterX( _descentIndex+3.25f) )
				if( this.transform.position.x > PathClass.XToCellCenterX( _descentIndex+2.25f) && _descentIndex > 0 )
				if( this.descentPosition[_descentIndex-=1] ) this.StartDescent( (byte) _descentIndex );
			if( !this.wasView ) {
				if( this.transform.position.x < PathClass.XToCellCenterX( 11f ) ) {
					this.wasView = true;
					// The first sighting is reported once, when the pilot passes the centre of
					// column 11.
					GameLogic.ViewEnemy( this.GetType() );
				}
			}
			break;
			
		case PILOT_PHASE.ESCAPE:
			Vector3 lastPosition = this.transform.position;
			// Escape follows a parabola from its start point with the saved velocity and a 0.05
			// gravity term. The pilot is destroyed at the height of row -2's centre.
			this.transform.position = this._startEscapePosition + this._startEscapeVelocity*this._time - 0.05f*CONST.GRAVITY*this._time*this._time*CONST.CELL_SIZE.y;
			this.SetRotation( this.transform.position - lastPosition );
			if( this.transform.position.y >= PathClass.YToCellCenterY(-2f) )
				Object.Destroy( this.gameObject );
			break;
			
		case PILOT_PHASE.DESCENT:
			// Horizontal flight continues while dropping. After the attack clip, the pilot resumes
			// MOVE, or escapes once no drops remain.
			if( this._time > this.animLength[(int)PILOT_ANIM.ATTACK] ) {
				if( this._descentCount <= 0 )
					StartEscape();
				else
					StartMove();
			}
			this.transform.position -= this._speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * this.GetCoef();
			if( this.transform.position.x < PathClass.XToCellCenterX(-2f) )
				Object.Destroy( this.gameObject );
			if( this.transform.position.x < PathClass.XToCellCenterX( _descentIndex+3.25f) )
				if( this.transform.position.x > PathClass.XToCellCenterX( _descentIndex+2.25f) && _descentIndex > 0 )
				if( this.descentPosition[_descentIndex-=1] ) this.StartDescent( (byte) _descentIndex );
			if( !this.wasView ) {
				if( this.transform.position.x < PathClass.XToCellCenterX( 11f ) ) {
					this.wasView = true;
					GameLogic.ViewEnemy( this.GetType() );
				}
			}
			break;
			
		case PILOT_PHASE.DEATH_START:
			if( this._time > this.animLength[(int)PILOT_ANIM.DEATH_START] ) {
				this._phase = PILOT_PHASE.DEATH_LOOP;
				this.PlayAnim( (int)PILOT_ANIM.DEATH_LOOP, 0f );
			}
			// Falls through so the fall motion also applies in the frame the loop clip starts.
			goto case PILOT_PHASE.DEATH_LOOP;
			
		case PILOT_PHASE.DEATH_LOOP:
			lastPosition = this.transform.position;
			// The fall uses a 0.125 gravity term, with the horizontal move speed as its initial
			// velocity. The pilot is destroyed at the height of row 9's centre.
			this.transform.position = this._startDeathPosition + this._startDeathVelocity*this._time + 0.125f*CONST.GRAVITY*this._time*this._time*CONST.CELL_SIZE.y;
			this.SetRotation( this.transform.position - lastPosition );
			if( this.transform.position.y <= PathClass.YToCellCenterY(9f) )
				Object.Destroy( this.gameObject );
			// The probe circle has a radius of 0.4 cell radii and is centred 0.2 radii left of the
			// pilot. A hit explodes with radius 1.3 and removes the pilot.
			if( this.IsCollisionCircleEnemy( new TorreNor.Circle( new Vector2(
					this.transform.position.x-0.2f*CONST.CELL_RADIUS, this.transform.position.y ), 0.4f*CONST.CELL_RADIUS ) ).isExist ) {
					
					Boom.Show( this.transform.position, 1.3f*CONST.CELL_RADIUS, 5.1f, true, 0, true );
					CameraDebug.Shake();
					Object.Destroy( this.gameObject );
					}
		break;
		}
	}
	
	private void StartMove()
	{
		this._phase = PILOT_PHASE.MOVE;
		this._time = 0f;
		this.PlayAnim((int)PILOT_ANIM.MOVE, this._time);
	}
	
	private void StartDescent( byte position )
	{
		// descentParameter.infantryChanse is the probability of dropping INFANTRY; otherwise
		// DESANT drops.
		JumpEnemy e = (JumpEnemy) Enemies.DescentEnemy( Random.value < GameLogic.descentParameter.infantryChanse ? ENEMY_TYPE.INFANTRY : ENEMY_TYPE.DESANT );
		e.Appearance( true, position );
		this._time = 0f;
		this.PlayAnim( (int)PILOT_ANIM.ATTACK, _time );
		this._phase = PILOT_PHASE.DESCENT;
		// When this reaches 0, the end of the attack clip leads to StartEscape instead of
		// StartMove.
		this._descentCount--;
	}
	
	private void StartEscape()
	{
		this._startEscapePosition = this.transform.position;
		// Escape starts leftward at 1.5 times the move speed.
		this._startEscapeVelocity = -1.5f*Vector3.right*this._speed*CONST.CELL_SIZE.x;
		this._time = 0f;
		this.PlayAnim((int)PILOT_ANIM.MOVE, this._time);
		this._phase = PILOT_PHASE.ESCAPE;
	}
	
	protected override void StartDeath( bool burn )
	{
		base.StartDeath( burn );
		this._startDeathPosition = this.transform.position;
		this._startDeathVelocity = -Vector3.right*this._speed*CONST.CELL_SIZE.x;
		this._time = 0f;
		this._phase = PILOT_PHASE.DEATH_START;
		this.PlayAnim( (int)PILOT_ANIM.DEATH_START, this._time );
	}
	
	public override bool CanCollide()
	{
		// The pilot can collide in any phase ordered before DEATH_START, or in ESCAPE.
		return base.CanCollide() && (this._phase < PILOT_PHASE.DEATH_START || this._phase == PILOT_PHASE.ESCAPE);
	}
	
	public override TorreNor.Box _GetCollider ()
	{
		// A falling pilot gets a narrower box shifted down.
		if( this._phase < PILOT_PHASE.DEATH_START )
			return new TorreNor.Box( new Vector2( this.transform.position.x - 0.6f*CONST.CELL_RADIUS, this.transform.position.y-0.2f*CONST.CELL_RADIUS ), 
									new Vector2( this.transform.position.x + 0.6f*CONST.CELL_RADIUS, this.transform.position.y + 0.9f*CONST.CELL_RADIUS ) );
		else
			return new TorreNor.Box( new Vector2( this.transform.position.x - 0.6f*CONST.CELL_RADIUS, this.transform.position.y-0.4f*CONST.CELL_RADIUS ), 
									new Vector2( this.transform.position.x + 0.2f*CONST.CELL_RADIUS, this.transform.position.y + 0.7f*CONST.CELL_RADIUS ) );
	}
	
	/// <summary>
	/// Returns the first hit, ignoring JumpEnemy instances still descending. Plate and rocket
	/// enemies count only when they can collide; JumpEnemy hits skip that check.
	/// </summary>
	protected virtual TorreNor.IntersectResult IsCollisionCircleEnemy( TorreNor.Circle collider )
	{
		TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;
		foreach( BaseEnemy e in JumpEnemy.all ) {
			result = e.IsCollision( collider );
			if( !((JumpEnemy)e).IsDescent() )
			if( result.isExist ) return result;
		}
		foreach( BaseEnemy e in PlateEnemy.all ) {
			result = e.IsCollision( collider );
			if( e.CanCollide() && result.isExist ) return result;
		}
		foreach( BaseEnemy e in PyrotechnistRocket.all ) {
			result = e.IsCollision( collider );
			if( e.CanCollide() && result.isExist ) return result;
		}
		return TorreNor.IntersectResult.noExist;
	}
	
	protected void SetRotation( Vector3 velocity )
	{
		// Rightward steps leave the rotation unchanged; 57.29578 converts radians to degrees.
		if( velocity.x > 0f ) return;
		// Both components are negated, so level leftward flight gives angle 0.
		this.transform.eulerAngles = new Vector3(0, 0, 57.29578f*Mathf.Atan2(-velocity.y,-velocity.x));
	}
	
	public override void Slowdown (float time)
	{
		// A dying pilot ignores slowdown.
		if( this._phase < PILOT_PHASE.DEATH_START )
			base.Slowdown(time);
	}
	
	private void SaveDefaultValues()
	{
		// The original clip speeds are saved once, so repeated slowdowns halve from the originals
		// and do not compound.
		if( this._animSpeed == null )
			this._animSpeed = new float[] { this.anim["mov"].speed, this.anim["at"].speed };
	}
	
	protected override void SetSlowdownEffect ()
	{
		this.SaveDefaultValues();
		base.SetSlowdownEffect();
		this.anim["mov"].speed = this._animSpeed[0] * 0.5f;
		this.anim["at"].speed = this._animSpeed[1] * 0.5f;
	}
	
	public override void Poison (float time)
	{
		if( this._phase < PILOT_PHASE.DEATH_START )
			base.Poison(time);
	}
	
	protected override void SetDefaultEffect ()
	{
		base.SetDefaultEffect ();
		if( this._animSpeed != null ) {
			this.anim["mov"].speed = this._animSpeed[0];
			this.anim["at"].speed = this._animSpeed[1];
		}
	}
	
	protected override float GetCoef ()
	{
		float coef = base.GetCoef();
		if( this._slowdownTime > 0 ) {
			// Halves movement only in MOVE and DESCENT; escape and fall keep the base coefficient.
			if( this._phase == PILOT_PHASE.MOVE || this._phase == PILOT_PHASE.DESCENT )
			coef = 0.5f;
		}
		return coef;
	}

	public override bool CanEat ()
	{
		return base.CanEat () && this._phase < PILOT_PHASE.DEATH_START;
	}
	
	public override void StartEat ()
	{
		base.StartEat ();
		// Freezes the current clip while eating.
		this.anim[ this.animName[this._currentAnim] ].speed = 0;
	}
	
	public override void ApplyDamage (float value, bool burn)
	{
		if( this._health <= 0 || this._isEating ) return;
		// After the guard above, this is true exactly when the pilot was slowed.
		bool wasSLow = this._health > 0 && !this._isEating && this._slowdownTime > 0;
		base.ApplyDamage (value, burn);
		// Killing a slowed pilot advances the PILOT_SLOW achievement.
		if( wasSLow && this._health <= 0 ) APvDZ_Progress.IncParam( ACHIEVEMENT.PILOT_SLOW );
	}
}
