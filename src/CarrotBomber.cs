/*
 * Drives a flying bomber that enters from the left edge, crosses the board rightward and drops
 * pilot enemies over preselected slots. Init picks up to two drop slots and the speed, and
 * Appearance places the bomber. PhaseUpdate runs a per-frame state machine on _phase and _time.
 * MOVE advances and triggers drops, and DESCENT plays the drop clip while still flying. The bomber
 * then resumes MOVE, or climbs away in ESCAPE once no drops remain. When killed, it tumbles left
 * along an arc through DEATH_START and DEATH_LOOP until it passes the bottom row.
 */
using System;
using UnityEngine;

public class CarrotBomber : BaseEnemy
{
    protected float _speed;
    protected BOMBER_PHASE _phase = BOMBER_PHASE.NO;
    /// <summary>
    /// Last drop slot tested. It starts at -1 and advances by one slot per column window crossed in
    /// MOVE.
    /// </summary>
    private int _descentIndex = -1;
    /// <summary>
    /// Chosen drop slots, indexed like _descentIndex.
    /// </summary>
    private bool[] descentPosition = new bool[6];
    /// <summary>
    /// Origins and initial velocities of the escape and death arcs. Each arc is computed in closed
    /// form from these and _time.
    /// </summary>
    private Vector3 _startEscapePosition = Vector3.zero;
    private Vector3 _startEscapeVelocity = Vector3.zero;
    private Vector3 _startDeathPosition = Vector3.zero;
    private Vector3 _startDeathVelocity = Vector3.zero;
    private bool wasView;
    /// <summary>
    /// Drops still to make. When it reaches 0, DESCENT hands over to ESCAPE.
    /// </summary>
    private int _descentCount;
    private float[] _animSpeed;
    protected static readonly string[] _animName = new string[]
    {
        "mov",
        "at",
        "death",
        "death_loop"
    };
    protected override string[] animName
    {
        get
        {
            return CarrotBomber._animName;
        }
    }
    public override void Init()
    {
        base.Init();
        this.animLength = new float[4];
        for (byte i = 0; i < 4; i += 1)
        {
            if (this.anim[CarrotBomber._animName[i]])
            {
                this.animLength[i] = this.anim[CarrotBomber._animName[i]].length;
            }
            else
            {
                this.animLength[i] = 0f;
            }
        }
        this._descentCount = Mathf.Min(GameLogic.descentParameter.count, 2);	// it drops only over cells 4 and 5
        // Each pass picks a random index 0–5 and retries until it finds an unused one above 3.
        // Only 4 and 5 qualify, so without the cap of 2 a third pick would loop forever.
        for (int i = 0; i < this._descentCount; i++)
        {
            while (true)
            {
                // Min clamps the case where Random.value is exactly 1, which would give 6.
                int position = Mathf.Min((int)(UnityEngine.Random.value * 6f), 5);
                if (!this.descentPosition[position] && position > 3)
                {
                    this.descentPosition[position] = true;
                    break;
                }
            }
        }
        // Fixed health of 5.
        this._healthMax = (this._health = 5f);
        // Speed varies ±20% around 1.75 cells per second before the difficulty multiplier. For
        // example, Random.value 0.75 gives 1 + 0.5·0.2 = 1.1, so 1.925 times
        // CONST.FLY_SPEED_MUL[complexity + 2].
        this._speed = 1.75f * (1f + (UnityEngine.Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity + 2];
    }
    public override void Appearance()
    {
        // Starts one column left of the board, on row 0's bottom edge.
        base.transform.position = new Vector3(
			PathClass.XToCellCenterX(-1f), 
			PathClass.YToCellBottomY(0f), 
			0.05f
		);
        base.transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
        Vector3 localScale = base.transform.localScale;
        // Negating x mirrors the sprite so it faces right, its direction of travel.
        localScale.x *= -1f;
        base.transform.localScale = localScale;
        this.StartMove();
        EnemyDepthSort.AddFly(base.transform);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        EnemyDepthSort.RemoveFly(base.transform);
    }
    protected override void PhaseUpdate()
    {
        switch (this._phase)
        {
            case BOMBER_PHASE.MOVE:
                {
                    base.transform.position += _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * GetCoef();
                    // Removed once it flies past column 13.
                    if (base.transform.position.x > PathClass.XToCellCenterX(13f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    // With _descentIndex = k, the window runs from column k + 4.25 to k + 5.25,
                    // and entering it increments the index and tests that slot. So slot 4 is
                    // tested while x is between 7.25 and 8.25. The increment sits last in the &&
                    // chain, so it happens only inside the window and while the index is below 5.
                    if (base.transform.position.x > PathClass.XToCellCenterX((this._descentIndex + 4) + 0.25f))
                    {
                        if (base.transform.position.x < PathClass.XToCellCenterX((this._descentIndex + 5) + 0.25f) && this._descentIndex < 5 && this.descentPosition[++this._descentIndex])
                        {
                            this.StartDescent((byte)this._descentIndex);
                        }
                    }
                    // ViewEnemy is reported once, on first reaching column 0.
                    if (!this.wasView && base.transform.position.x > PathClass.XToCellCenterX(0f))
                    {
                        this.wasView = true;
                        GameLogic.ViewEnemy(base.GetType());
                    }
                    return;
                }
            case BOMBER_PHASE.ESCAPE:
                {
                    Vector3 lastPosition = base.transform.position;
                    // Escape arc from the saved start: constant velocity plus a term quadratic in
                    // _time, scaled by 0.05·GRAVITY and the cell height. It ends when y reaches
                    // row −2's center.
                    base.transform.position = this._startEscapePosition + this._startEscapeVelocity * this._time - 0.05f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
                    // Rotation follows this frame's displacement. SetRotation ignores any step
                    // with positive x.
                    this.SetRotation(base.transform.position - lastPosition);
                    if (base.transform.position.y >= PathClass.YToCellCenterY(-2f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                        return;
                    }
                    break;
                }
            case BOMBER_PHASE.DESCENT:
                // When the drop clip ends, the bomber escapes if no drops remain, otherwise it
                // resumes MOVE.
                if (this._time > this.animLength[(int)BOMBER_ANIM.ATTACK])
                {
                    if (this._descentCount <= 0)
                    {
                        this.StartEscape();
                    }
                    else
                    {
                        this.StartMove();
                    }
                }
                // Falls through so the bomber keeps flying during the drop clip. The MOVE checks,
                // including the drop window, still run.
                goto case BOMBER_PHASE.MOVE;
            case BOMBER_PHASE.DEATH_START:
                if (this._time > this.animLength[(int)BOMBER_ANIM.DEATH_START])
                {
                    this._phase = BOMBER_PHASE.DEATH_LOOP;
                    // The loop clip restarts from 0, but _time is not reset, so the fall arc stays
                    // continuous.
                    this.PlayAnim((int)BOMBER_ANIM.DEATH_LOOP, 0f);                    
                }
                goto case BOMBER_PHASE.DEATH_LOOP;
            case BOMBER_PHASE.DEATH_LOOP:
                {
                    Vector3 lastPosition = base.transform.position;
                    // Death arc: it starts moving left at flight speed, with a 0.125·GRAVITY·t²
                    // term in cell heights. It is removed at row 9's center.
                    base.transform.position = this._startDeathPosition + this._startDeathVelocity * this._time + 0.125f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
                    this.SetRotation(base.transform.position - lastPosition);
                    if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    // The probe circle sits 0.2 cell radius left of center with radius 0.4 cell
                    // radius. Here IsCollisionCircleEnemy always reports no hit, so the explosion
                    // needs an override.
                    if (this.IsCollisionCircleEnemy(new TorreNor.Circle(new Vector2(base.transform.position.x - 0.2f * CONST.CELL_RADIUS, base.transform.position.y), 0.4f * CONST.CELL_RADIUS)).isExist)
                    {
                        Boom.Show(base.transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
                        CameraDebug.Shake();
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    return;
                }
        }
    }
    private void StartMove()
    {
        this._phase = BOMBER_PHASE.MOVE;
        this._time = 0f;
        this.PlayAnim((int)BOMBER_ANIM.MOVE, this._time);
    }
    private void StartDescent(byte position)
    {
        // Spawns a PILOT_GOOD enemy, cast to JumpEnemy, and places it at the slot index.
        JumpEnemy jumpEnemy = (JumpEnemy)Enemies.DescentEnemy(ENEMY_TYPE.PILOT_GOOD);
        jumpEnemy.Appearance(true, position);
        this._time = 0f;
        this.PlayAnim((int)BOMBER_ANIM.ATTACK, this._time);
        this._phase = BOMBER_PHASE.DESCENT;
        // Decremented when each drop begins, so after the last drop's clip the count is 0 and the
        // bomber escapes.
        this._descentCount--;
    }
    private void StartEscape()
    {
        this._startEscapePosition = base.transform.position;
        // Escape heads right at 1.5 times the flight speed.
        this._startEscapeVelocity = 1.5f * Vector3.right * this._speed * CONST.CELL_SIZE.x;
        this._time = 0f;
        this.PlayAnim((int)BOMBER_ANIM.MOVE, this._time);
        this._phase = BOMBER_PHASE.ESCAPE;
    }
    protected override void StartDeath(bool burn)
    {
        base.StartDeath(burn);
        this._startDeathPosition = base.transform.position;
        this._startDeathVelocity = -Vector3.right * this._speed * CONST.CELL_SIZE.x;
        this._time = 0f;
        this._phase = BOMBER_PHASE.DEATH_START;
        this.PlayAnim((int)BOMBER_ANIM.DEATH_START, this._time);
    }
    public override bool CanCollide()
    {
        // The bomber never collides.
        return false;
    }
    public override TorreNor.Box _GetCollider()
    {
        // A living bomber uses x ±0.6 and y −0.2 to +0.9 cell radii. Once dying, the box shrinks
        // to x −0.6 to +0.2 and y −0.4 to +0.7.
        if (this._phase < BOMBER_PHASE.DEATH_START)
        {
            return new TorreNor.Box
            (
                new Vector2
				(
					base.transform.position.x - 0.6f * CONST.CELL_RADIUS, 
					base.transform.position.y - 0.2f * CONST.CELL_RADIUS
				), 
                new Vector2
				(
					base.transform.position.x + 0.6f * CONST.CELL_RADIUS,
					base.transform.position.y + 0.9f * CONST.CELL_RADIUS
				)
            );
        }
        return new TorreNor.Box
        (
            new Vector2
			(
				base.transform.position.x - 0.6f * CONST.CELL_RADIUS, 
				base.transform.position.y - 0.4f * CONST.CELL_RADIUS
			), 
            new Vector2
			(
				base.transform.position.x + 0.2f * CONST.CELL_RADIUS, 
				base.transform.position.y + 0.7f * CONST.CELL_RADIUS
			)
        );
    }
    /// <summary>
    /// Crash test used by DEATH_LOOP. This version never reports an intersection.
    /// </summary>
    protected virtual TorreNor.IntersectResult IsCollisionCircleEnemy(TorreNor.Circle collider)
    {
        return TorreNor.IntersectResult.noExist;
    }
    /// <summary>
    /// Points the sprite along a leftward velocity using atan2(−vy, −vx) in degrees, where 57.29578
    /// is 180/π. For example, velocity (−1, −1) gives 45. Steps with positive x leave the angle
    /// unchanged.
    /// </summary>
    protected void SetRotation(Vector3 velocity)
    {
        if (velocity.x > 0f)
        {
            return;
        }
        base.transform.eulerAngles = new Vector3(0, 0, 57.29578f * Mathf.Atan2(-velocity.y, -velocity.x));
    }
    public override void Slowdown(float time)
    {
        // Slowdown, like poison, is ignored once dying.
        if (this._phase >= BOMBER_PHASE.DEATH_START)
        {
            return;
        }
        base.Slowdown(time);
    }
    private void SaveDefaultValues()
    {
        // Captures the original speeds of mov and at once, before the first slowdown halves them.
        if (this._animSpeed == null)
        {
            this._animSpeed = new float[]
            {
                this.anim[this.animName[0]].speed,
                this.anim[this.animName[1]].speed
            };
        }
    }
    protected override void SetSlowdownEffect()
    {
        this.SaveDefaultValues();
        base.SetSlowdownEffect();
        this.anim[this.animName[0]].speed = this._animSpeed[0] * 0.5f;
        this.anim[this.animName[1]].speed = this._animSpeed[1] * 0.5f;
    }
    public override void Poison(float time)
    {
        if (this._phase >= BOMBER_PHASE.DEATH_START)
        {
            return;
        }
        base.Poison(time);
    }
    protected override void SetDefaultEffect()
    {
        base.SetDefaultEffect();
        // Nothing to restore if slowdown never ran.
        if (this._animSpeed != null)
        {
            this.anim[this.animName[0]].speed = this._animSpeed[0];
            this.anim[this.animName[1]].speed = this._animSpeed[1];
        }
    }
    protected override float GetCoef()
    {
        float coef = base.GetCoef();
        // Movement halves only while flying or dropping; escape and death keep the base
        // coefficient.
        if (this._slowdownTime > 0f && 
			(this._phase == BOMBER_PHASE.MOVE || this._phase == BOMBER_PHASE.DESCENT)
		)
        {
            coef = 0.5f;
        }
        return coef;
    }
    public override bool CanEat()
    {
        // The bomber can never be eaten.
        return false;
    }
    public override void StartEat()
    {
        base.StartEat();
        this.anim[this.animName[this._currentAnim]].speed = 0f;
    }
    public override void ApplyDamage(float value, bool burn)
    {
        if (this._health <= 0f || this._isEating)
        {
            return;
        }
        // Recorded before the base call, so a killing hit still knows the bomber was slowed. Such
        // a kill counts toward PILOT_SLOW.
        bool wasSlow = this._health > 0f && !this._isEating && this._slowdownTime > 0f;
        base.ApplyDamage(value, burn);
        if (wasSlow && this._health <= 0f)
        {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PILOT_SLOW);
        }
    }
}
