/*
 * Drives a flying enemy that crosses the board from right to left on a looping flight clip, may
 * pause for a clickable special routine, and then dives. PhaseUpdate is a per-frame state machine
 * keyed on _phase and _time. Most transitions fire when _time passes the current clip length in
 * animLength, so Init must run before any phase work. Near column 4.5 the bird dives along a cubic
 * path from _startAttackPosition and strikes a fertilizer slot as it crosses row 4 or row 6. A
 * click during the special loop sends it down the same path as a falling body that blows up on
 * contact with jump, plate or rocket enemies.
 */
using System;
using UnityEngine;

public class BirdEnemy : BaseEnemy
{
    /// <summary>
    /// Flight speed in cells per second. MOVE scales it by the cell width and GetCoef, and DEATH by
    /// half the cell height.
    /// </summary>
    protected float _speed;
    /// <summary>
    /// Current state. For MOVE, the SPECIAL phases, ATTACK_START and ATTACK_LOOP, the integer value
    /// also indexes animLength and PlayAnim, so those values must match the ANIM order. The ordered
    /// comparisons in CanEat, Poison, CanCollide and _GetCollider also rely on the enum order.
    /// </summary>
    protected BIRD_ENEMY_PHASE _phase = BIRD_ENEMY_PHASE.NO;
    /// <summary>
    /// Origin of the dive and fall paths. StartAttack and StartFall both store the current position
    /// here.
    /// </summary>
    private Vector3 _startAttackPosition = Vector3.zero;
    /// <summary>
    /// Value of _number at which the special routine starts. -1 never matches because _number
    /// counts up from 0.
    /// </summary>
    private int _specialNumber = -1;
    /// <summary>
    /// Number of SPECIAL_LOOP passes before SPECIAL_END. It is decremented and never reset.
    /// </summary>
    private int _specialCount = 3;
    /// <summary>
    /// Count of finished MOVE loops, compared with _specialNumber at each loop end.
    /// </summary>
    private int _number;
    public AudioClip specSound;
    /// <summary>
    /// Set on first passing column 11, so GameLogic.ViewEnemy is called at most once per bird.
    /// </summary>
    private bool wasView;
    /// <summary>
    /// Original speeds of mov, and of mov2 when present. They are captured lazily before the first
    /// slowdown so SetDefaultEffect can restore them.
    /// </summary>
    private float[] _animSpeed;
    protected static readonly string[] _animName = new string[]
    {
        "mov",
        "mov2",
        "spc_start",
        "spc_loop",
        "spc_end",
        "at",
        "at_loop",
        "death"
    };
    public enum ANIM { WALK, WALK_LOOP, SPECIAL_START, SPECIAL_LOOP, SPECIAL_END, ATTACK, ATTACK_LOOP, DEATH }  // indexes of _animName
    protected override string[] animName
    {
        get
        {
            return BirdEnemy._animName;
        }
    }
    public override void Init()
    {
        base.Init();
        // Clip lengths indexed like _animName. A clip missing from anim gets length 0, which the
        // mov2 and spc_start checks treat as absent.
        this.animLength = new float[this.animName.Length];
        for (byte i = 0; i < this.animName.Length; i += 1)
        {
            if (this.anim[this.animName[i]])
            {
                this.animLength[i] = this.anim[this.animName[i]].length;
            }
            else
            {
                this.animLength[i] = 0f;
            }
        }
        // Half the birds get -1 and never do the special. The rest get 4 + (int)(Random.value *
        // 17). For example, 0.3 gives 4 + 5 = 9, so the special starts at the tenth MOVE loop end.
        this._specialNumber = ((UnityEngine.Random.value >= 0.5f) ? -1 : ((int)(UnityEngine.Random.value * 17f) + 4));
    }
    public override void Appearance()
    {
        // Spawns at column 13's center on row 0's bottom edge, with a random z between -0.5 and 0
        // to spread depth among flyers.
        base.transform.position = new Vector3(
			PathClass.XToCellCenterX(13f), 
			PathClass.YToCellBottomY(0f), 
			-0.5f * UnityEngine.Random.value
		);
        this.StartMove();
        // Paired with RemoveFly in OnDestroy.
        EnemyDepthSort.AddFly(base.transform);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        EnemyDepthSort.RemoveFly(base.transform);
    }
    private void StartMove()
    {
        this._phase = BIRD_ENEMY_PHASE.MOVE;
        this._time = 0f;
        this.PlayAnim(0, this._time);
    }
    protected override void StartAttack()
    {
        base.StartAttack();
        // The phase value doubles as the clip index. _time is not reset here, so the dive path
        // starts from whatever _time holds after base.StartAttack.
        this._phase = BIRD_ENEMY_PHASE.ATTACK_START;
        this.PlayAnim((int)this._phase, this._time);
        this._startAttackPosition = base.transform.position;
        // Clears slowdown and poison so the dive runs at full speed. Poison also refuses new
        // effects from ATTACK_START on.
        this.SetDefaultEffect();
        UnsetPoisonEffect();
    }
    protected override void StartDeath(bool burn)
    {
        // The burn flag is dropped, and the base always receives false.
        base.StartDeath(false);
        this._time = 0f;
        this._phase = BIRD_ENEMY_PHASE.DEATH;
        this.PlayAnim((int)ANIM.DEATH, this._time);
        // Clears any tilt left from the dive.
        base.transform.rotation = Quaternion.Euler(Vector3.zero);
        this.SetDefaultEffect();
        base.UnsetPoisonEffect();
    }
    protected override void PhaseUpdate()
    {
        switch (this._phase)
        {
            case BIRD_ENEMY_PHASE.MOVE:
                // MOVE only reacts at the end of each flight clip. It subtracts the clip length so
                // leftover time carries into the next loop.
                if (this._time >= this.animLength[(int)this._phase])
                {
                    this._time -= this.animLength[(int)this._phase];
                    // The dive can only begin at a loop boundary, so the bird may fly somewhat
                    // past column 4.5 before StartAttack.
                    if (base.transform.position.x < PathClass.XToCellCenterX(4.5f))
                    {
                        this.StartAttack();
                        return;
                    }
                    bool startSpecial = false;
                    // The special needs the spc_start clip. Without it, startSpecial stays false
                    // even when _number matches.
                    if (this.animLength[2] > 0f)
                    {
                        startSpecial = (this._number == this._specialNumber);
                    }
                    this._number++;
                    if (!startSpecial)
                    {
                        // If a mov2 clip exists, each loop has a 20% chance to play it instead of
                        // mov. Both clips run under the MOVE phase.
                        this.PlayAnim(
							(this.animLength[1] > 0 && UnityEngine.Random.value <= 0.2f) ? 1 : 0, 
							this._time
						);
                    }
                    else
                    {
                        // The bird stands still during the special phases, because only MOVE,
                        // DEATH and the dive and fall cases change position.
                        this._phase = BIRD_ENEMY_PHASE.SPECIAL_START;
                        this.PlayAnim((int)this._phase, this._time);
                        this.PlaySound(this.specSound);
                    }
                }
                // Moves left by _speed cells per second scaled by GetCoef. With slowdown active in
                // MOVE, GetCoef is 0.5, halving each step.
                base.transform.position -= 
                    _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * GetCoef();
                if (!this.wasView)
                {
                    // On the first crossing of column 11, a true result from GameLogic.ViewEnemy
                    // forces _specialNumber to 7. That only takes effect if _number has not
                    // already passed 7.
                    if (base.transform.position.x < PathClass.XToCellCenterX(11f))
                    {
                        this.wasView = true;
                        if (GameLogic.ViewEnemy(base.GetType()))
                        {
                            this._specialNumber = 7;
                        }
                    }
                }
                break;
            case BIRD_ENEMY_PHASE.SPECIAL_START:
                if (this._time >= this.animLength[(int)this._phase])
                {
                    this._time -= this.animLength[(int)this._phase];
                    this._phase = BIRD_ENEMY_PHASE.SPECIAL_LOOP;
                    this.PlayAnim((int)this._phase, this._time);
                    return;
                }
                break;
            case BIRD_ENEMY_PHASE.SPECIAL_LOOP:
                if (this._time >= this.animLength[(int)this._phase])
                {
                    this._time -= this.animLength[(int)this._phase];
                    // Counts down from 3, so the loop clip plays three times before SPECIAL_END.
                    // While the count stays above zero, the same loop clip restarts.
                    if ((this._specialCount -= 1) <= 0)
                    {
                        this._phase = BIRD_ENEMY_PHASE.SPECIAL_END;
                    }
                    this.PlayAnim((int)this._phase, this._time);
                    return;
                }
                break;
            case BIRD_ENEMY_PHASE.SPECIAL_END:
                if (this._time >= this.animLength[(int)this._phase])
                {
                    this._time -= this.animLength[(int)this._phase];
                    this._phase = BIRD_ENEMY_PHASE.MOVE;
                    this.PlayAnim((int)this._phase, this._time);
                    return;
                }
                break;
            case BIRD_ENEMY_PHASE.DEATH:
                // A dying bird sinks at half its flight speed, measured in cell heights, until the
                // death clip ends.
                base.transform.position -= 0.5f * this._speed * Time.deltaTime * CONST.CELL_SIZE.y * Vector3.up;
                if (this._time >= this.animLength[(int)this._phase])
                {
                    UnityEngine.Object.Destroy(base.gameObject);
                    return;
                }
                break;
            case BIRD_ENEMY_PHASE.ATTACK_START:
                if (this._time >= this.animLength[(int)this._phase])
                {
                    this._phase = BIRD_ENEMY_PHASE.ATTACK_LOOP;
                    // The loop clip starts at the time already elapsed past the start clip, so the
                    // animation stays continuous.
                    this.PlayAnim((int)this._phase, this._time - this.animLength[(int)BIRD_ENEMY_PHASE.ATTACK_START]);
                }
                // Falls through so the dive path is also updated on the frame the start clip ends.
                goto case BIRD_ENEMY_PHASE.ATTACK_LOOP;

            case BIRD_ENEMY_PHASE.ATTACK_LOOP:
                {
                    float y = base.transform.position.y;
                    // Cubic dive: the offset is 2·t cells left and 4·t³ cells down. At t = 0.5
                    // that is 1 cell left and 0.5 cell down; at t = 1 it is 2 left and 4 down.
                    base.transform.position = this._startAttackPosition -
                        2f * (
                            this._time * CONST.CELL_SIZE.x * Vector3.right + 
                            2f * this._time * this._time * this._time * CONST.CELL_SIZE.y * Vector3.up
                        );
                    Vector3 eulerAngles = base.transform.rotation.eulerAngles;
                    // Tilts 60 degrees per unit of _time, replacing only the z angle.
                    eulerAngles.z = 60f * this._time;
                    base.transform.rotation = Quaternion.Euler(eulerAngles);
                    // A strike is only tried on the frame the bird crosses a row's center line,
                    // comparing y before and after this frame's move. Row 4 is tested first, and
                    // row 6 only when the row-4 line was not crossed this frame.
                    if (y > PathClass.YToCellCenterY(4f) && 
                        base.transform.position.y <= PathClass.YToCellCenterY(4f))
                    {
                        if (Fertilizer.CanAttack(0))
                        {
                            this.Attack(0);
                        }
                    }
                    else if (y > PathClass.YToCellCenterY(6f) && 
                             base.transform.position.y <= PathClass.YToCellCenterY(6f) && 
							 Fertilizer.CanAttack(1))
                    {
                        this.Attack(1);
                    }
                    // A bird that reaches row 9 without a successful strike is removed.
                    if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    return;
                }

            case BIRD_ENEMY_PHASE.PREPEAR_FALL:
                // The bird hangs in place while the spc_end clip plays. The fall path only starts
                // after _time is reset below.
                if (this._time >= this.animLength[(int)ANIM.SPECIAL_END])
                {
                    this._phase = BIRD_ENEMY_PHASE.START_FALL;
                    // Reset so the FALL path begins at _startAttackPosition with zero offset.
                    this._time = 0f;
                    this.PlayAnim((int)ANIM.ATTACK, 0f);
                    this.PlaySound(ENEMY_SOUND.ATTACK);
                    return;
                }
                break;
            case BIRD_ENEMY_PHASE.START_FALL:
                if (this._time >= this.animLength[(int)ANIM.ATTACK])
                {
                    this._phase = BIRD_ENEMY_PHASE.FALL;
                    this.PlayAnim((int)ANIM.ATTACK_LOOP, 0f);
                }
                // Falls through so the bird moves on the same frame it enters FALL.
                goto case BIRD_ENEMY_PHASE.FALL;

            case BIRD_ENEMY_PHASE.FALL:
                // Same cubic path as the dive, measured from the spot where the bird was clicked.
                base.transform.position = this._startAttackPosition - 2f *
					(
                        this._time * CONST.CELL_SIZE.x * Vector3.right + 
                        2f * this._time * this._time * this._time * CONST.CELL_SIZE.y * Vector3.up
					);
                {
                    Vector3 eulerAngles = base.transform.rotation.eulerAngles;
                    eulerAngles.z = 60f * this._time;
                    base.transform.rotation = Quaternion.Euler(eulerAngles);
                    if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    // Collision is tested after the move, even on a frame where Destroy was
                    // requested.
                    this.CheckFallCollision();
                    break;
                }
        }
    }
    /// <summary>
    /// Tries to strike fertilizer slot target. Target 1 always strikes. Target 0 is skipped with a
    /// 50% chance when Fertilizer.CanAttack(1) is true, and otherwise always strikes. A strike
    /// switches to DEATH at _time 0.26, so the death clip starts partway through.
    /// </summary>
    private void Attack(byte target)
    {
        if ((target != 0 || Fertilizer.CanAttack(1)) && target != 1 && UnityEngine.Random.value <= 0.5f)
        {
            return;
        }
        this._time = 0.26f;
        this._phase = BIRD_ENEMY_PHASE.DEATH;
        this.PlayAnim((int)ANIM.DEATH, this._time);
        base.transform.rotation = Quaternion.Euler(Vector3.zero);
        Fertilizer.MakeDamage(target);
        this.PlaySound(ENEMY_SOUND.DEATH);
    }
    /// <summary>
    /// Returns a box around the position in units of CELL_RADIUS, with phase ranges that depend on
    /// the enum order. Falling phases use x −0.4 to +0.3 and y ±0.4. SPECIAL_START and SPECIAL_LOOP
    /// use a wider x ±0.8 and y −0.4 to +0.8. All other phases use x ±0.5 and y −0.2 to +0.4.
    /// </summary>
    public override TorreNor.Box _GetCollider()
    {
        if (this._phase >= BIRD_ENEMY_PHASE.PREPEAR_FALL && this._phase <= BIRD_ENEMY_PHASE.FALL)
        {
            return new TorreNor.Box(new Vector2((
				base.transform.position.x - 0.4f * CONST.CELL_RADIUS), 
				(base.transform.position.y - 0.4f * CONST.CELL_RADIUS)), 
				new Vector2((base.transform.position.x + 0.3f * CONST.CELL_RADIUS), 
				(base.transform.position.y + 0.4f * CONST.CELL_RADIUS)
			));
        }
        if (this._phase >= BIRD_ENEMY_PHASE.SPECIAL_START && this._phase < BIRD_ENEMY_PHASE.SPECIAL_END)
        {
            return new TorreNor.Box(new Vector2((
				base.transform.position.x - 0.8f * CONST.CELL_RADIUS), 
				(base.transform.position.y - 0.4f * CONST.CELL_RADIUS)), 
				new Vector2((base.transform.position.x + 0.8f * CONST.CELL_RADIUS),
				(base.transform.position.y + 0.8f * CONST.CELL_RADIUS)
			));
        }
        return new TorreNor.Box(new Vector2((
			base.transform.position.x - 0.5f * CONST.CELL_RADIUS), 
			(base.transform.position.y - 0.2f * CONST.CELL_RADIUS)), 
			new Vector2((base.transform.position.x + 0.5f * CONST.CELL_RADIUS), 
			(base.transform.position.y + 0.4f * CONST.CELL_RADIUS)
		));
    }
    public override void Slowdown(float time)
    {
        // Phases whose enum value is 13 or higher ignore slowdown.
        if ((int)this._phase >= 13)
        {
            return;
        }
        base.Slowdown(time);
    }
    public override void Poison(float time)
    {
        // Poison is ignored once the dive or fall has begun.
        if (this._phase >= BIRD_ENEMY_PHASE.ATTACK_START)
        {
            return;
        }
        Debug.Log("Poison");
        base.Poison(time);
    }
    private void SaveDefaultValues()
    {
        // Captured only once, so later calls never store speeds that are already halved.
        if (this._animSpeed == null)
        {
            if (this.animLength[1] > 0f)
            {
                this._animSpeed = new float[]
                {
                    this.anim[this.animName[0]].speed,
                    this.anim[this.animName[1]].speed
                };
                return;
            }
            this._animSpeed = new float[]
            {
                this.anim[this.animName[0]].speed
            };
        }
    }
    protected override void SetSlowdownEffect()
    {
        this.SaveDefaultValues();
        base.SetSlowdownEffect();
        // Halves the flight clip speeds to match the halved movement from GetCoef.
        this.anim[this.animName[0]].speed = this._animSpeed[0] * 0.5f;
        if (this.animLength[1] > 0f)
        {
            this.anim[this.animName[1]].speed = this._animSpeed[1] * 0.5f;
        }
    }
    protected override void SetDefaultEffect()
    {
        base.SetDefaultEffect();
        // If slowdown never ran, there is nothing to restore.
        if (this._animSpeed != null)
        {
            this.anim[this.animName[0]].speed = this._animSpeed[0];
            if (this.animLength[1] > 0f)
            {
                this.anim[this.animName[1]].speed = this._animSpeed[1];
            }
        }
    }
    protected override float GetCoef()
    {
        float coef = base.GetCoef();
        // The override applies only in MOVE; other phases keep the base coefficient.
        if (this._slowdownTime > 0f && this._phase == BIRD_ENEMY_PHASE.MOVE)
        {
            coef = 0.5f;
        }
        return coef;
    }
    public override bool CanCollide()
    {
        // DEATH and any phase ordered after it stop colliding.
        return base.CanCollide() && this._phase < BIRD_ENEMY_PHASE.DEATH;
    }
    public bool Click(Vector2 position)
    {
        // A click counts only during the special loop and inside the collider. Returning true
        // tells the caller the click was consumed.
        if (this._phase == BIRD_ENEMY_PHASE.SPECIAL_LOOP && 
			this.GetCollider().IsIn(position))
        {
            this.StartFall();
            return true;
        }
        return false;
    }
    private void StartFall()
    {
        // Saves the current spot as the fall origin, then clears slowdown and poison as
        // StartAttack does.
        this._phase = BIRD_ENEMY_PHASE.PREPEAR_FALL;
        this._time = 0f;
        this._startAttackPosition = base.transform.position;
        this.PlayAnim((int)ANIM.SPECIAL_END, 0f);
        this.SetDefaultEffect();
        UnsetPoisonEffect();
    }
    private void CheckFallCollision()
    {
        // Tests jump enemies that are not descending, then plates and rockets that can collide.
        // The first overlap kills the bird, deals area damage of one cell radius and unlocks
        // PRIDE. The remaining lists are then skipped.
        foreach (JumpEnemy jumpEnemy in JumpEnemy.all)
        {
            if (!jumpEnemy.IsDescent())
            {
                TorreNor.IntersectResult intersect = TorreNor.CollisionClass.GetIntersect(this.GetCollider(), jumpEnemy.GetCollider());
                if (intersect.isExist)
                {
                    this._time = 0.26f;
                    this._phase = BIRD_ENEMY_PHASE.DEATH;
                    this.PlayAnim((int)ANIM.DEATH, this._time);
                    base.transform.rotation = Quaternion.Euler(Vector3.zero);
                    Boom.MakeDamage(base.transform.position, 1f * CONST.CELL_RADIUS, 5.1f, false);
                    this.PlaySound(ENEMY_SOUND.DEATH);
                    APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.PRIDE);
                    return;
                }
            }
        }
        foreach (PlateEnemy plateEnemy in PlateEnemy.all)
        {
            if (plateEnemy.CanCollide())
            {
                TorreNor.IntersectResult intersect = TorreNor.CollisionClass.GetIntersect(this.GetCollider(), plateEnemy.GetCollider());
                if (intersect.isExist)
                {
                    this._time = 0.26f;
                    this._phase = BIRD_ENEMY_PHASE.DEATH;
                    this.PlayAnim((int)ANIM.DEATH, this._time);
                    base.transform.rotation = Quaternion.Euler(Vector3.zero);
                    Boom.MakeDamage(base.transform.position, 1f * CONST.CELL_RADIUS, 5.1f, false);
                    this.PlaySound(ENEMY_SOUND.DEATH);
                    APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.PRIDE);
                    return;
                }
            }
        }
        foreach (PyrotechnistRocket pyrotechnistRocket in PyrotechnistRocket.all)
        {
            if (pyrotechnistRocket.CanCollide())
            {
                TorreNor.IntersectResult intersect = TorreNor.CollisionClass.GetIntersect(this.GetCollider(), pyrotechnistRocket.GetCollider());
                if (intersect.isExist)
                {
                    this._time = 0.26f;
                    this._phase = BIRD_ENEMY_PHASE.DEATH;
                    this.PlayAnim((int)ANIM.DEATH, this._time);
                    base.transform.rotation = Quaternion.Euler(Vector3.zero);
                    Boom.MakeDamage(base.transform.position, 1f * CONST.CELL_RADIUS, 5.1f, false);
                    this.PlaySound(ENEMY_SOUND.DEATH);
                    APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.PRIDE);
                    return;
                }
            }
        }
    }
    public override bool CanEat()
    {
        // Only a bird still in flight or in the special routine can be eaten.
        return base.CanEat() && this._phase < BIRD_ENEMY_PHASE.ATTACK_START;
    }
    public override void StartEat()
    {
        base.StartEat();
        // Freezes the current clip by setting its speed to 0.
        this.anim[this.animName[this._currentAnim]].speed = 0f;
    }
    public override void ApplyDamage(float value, bool burn)
    {
        if (this._health <= 0f || this._isEating)
        {
            return;
        }
        // Mid-dive status is recorded before the base call, which may change the state.
        bool wasAttacking = this._health > 0f && !this._isEating && this._phase >= BIRD_ENEMY_PHASE.ATTACK_START && this._phase <= BIRD_ENEMY_PHASE.ATTACK_LOOP;
        base.ApplyDamage(value, burn);
        // A kill during the dive counts toward NOSEDIVE.
        if (wasAttacking && this._health <= 0f)
        {
            APvDZ_Progress.IncParam(ACHIEVEMENT.NOSEDIVE);
        }
    }
}
