using System;
using UnityEngine;

public class CarrotBomber : BaseEnemy
{
    protected float _speed;
    protected BOMBER_PHASE _phase = BOMBER_PHASE.NO;
    private int d_num = -1;
    private bool[] descentPosition = new bool[6];
    private Vector3 _startEscapePosition = Vector3.zero;
    private Vector3 _startEscapeVelocity = Vector3.zero;
    private Vector3 _startDeathPosition = Vector3.zero;
    private Vector3 _startDeathVelocity = Vector3.zero;
    private bool wasView;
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
        for (byte b = 0; b < 4; b += 1)
        {
            if (this.anim[CarrotBomber._animName[(int)b]])
            {
                this.animLength[(int)b] = this.anim[CarrotBomber._animName[(int)b]].length;
            }
            else
            {
                this.animLength[(int)b] = 0f;
            }
        }
        this._descentCount = Mathf.Min(GameLogic.descentParameter.count, 2);	// it drops only over cells 4 and 5
        for (int i = 0; i < this._descentCount; i++)
        {
            while (true)
            {
                int num = Mathf.Min((int)(UnityEngine.Random.value * 6f), 5);
                if (!this.descentPosition[num] && num > 3)
                {
                    this.descentPosition[num] = true;
                    break;
                }
            }
        }
        this._healthMax = (this._health = 5f);
        this._speed = 1.75f * (1f + (UnityEngine.Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity + 2];
    }
    public override void Appearance()
    {
        base.transform.position = new Vector3(
			PathClass.XToCellCenterX(-1f), 
			PathClass.YToCellBottomY(0f), 
			0.05f
		);
        base.transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
        Vector3 localScale = base.transform.localScale;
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
                    Vector3 position = base.transform.position;
                    if (position.x > PathClass.XToCellCenterX(13f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    Vector3 position3 = base.transform.position;
                    if (position3.x > PathClass.XToCellCenterX((float)(this.d_num + 4) + 0.25f))
                    {
                        Vector3 position4 = base.transform.position;
                        if (position4.x < PathClass.XToCellCenterX((float)(this.d_num + 5) + 0.25f) && this.d_num < 5 && this.descentPosition[++this.d_num])
                        {
                            this.StartDescent((byte)this.d_num);
                        }
                    }
                    if (!this.wasView && base.transform.position.x > PathClass.XToCellCenterX(0f))
                    {
                        this.wasView = true;
                        GameLogic.ViewEnemy(base.GetType());
                    }
                    return;
                }
            case BOMBER_PHASE.ESCAPE:
                {
                    Vector3 position5 = base.transform.position;
                    base.transform.position = this._startEscapePosition + this._startEscapeVelocity * this._time - 0.05f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
                    this.SetRotation(base.transform.position - position5);
                    if (base.transform.position.y >= PathClass.YToCellCenterY(-2f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                        return;
                    }
                    break;
                }
            case BOMBER_PHASE.DESCENT:
                if (this._time > this.animLength[1])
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
                goto case BOMBER_PHASE.MOVE;
            case BOMBER_PHASE.DEATH_START:
                if (this._time > this.animLength[2])
                {
                    this._phase = BOMBER_PHASE.DEATH_LOOP;
                    this.PlayAnim(3, 0f);                    
                }
                goto case BOMBER_PHASE.DEATH_LOOP;
            case BOMBER_PHASE.DEATH_LOOP:
                {
                    Vector3 position6 = base.transform.position;
                    base.transform.position = this._startDeathPosition + this._startDeathVelocity * this._time + 0.125f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
                    this.SetRotation(base.transform.position - position6);
                    if (base.transform.position.y <= PathClass.YToCellCenterY(9f))
                    {
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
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
        this.PlayAnim(0, this._time);
    }
    private void StartDescent(byte position)
    {
        JumpEnemy jumpEnemy = (JumpEnemy)Enemies.DescentEnemy(ENEMY_TYPE.PILOT_GOOD);
        jumpEnemy.Appearance(true, position);
        this._time = 0f;
        this.PlayAnim(1, this._time);
        this._phase = BOMBER_PHASE.DESCENT;
        this._descentCount--;
    }
    private void StartEscape()
    {
        this._startEscapePosition = base.transform.position;
        this._startEscapeVelocity = 1.5f * Vector3.right * this._speed * CONST.CELL_SIZE.x;
        this._time = 0f;
        this.PlayAnim(0, this._time);
        this._phase = BOMBER_PHASE.ESCAPE;
    }
    protected override void StartDeath(bool burn)
    {
        base.StartDeath(burn);
        this._startDeathPosition = base.transform.position;
        this._startDeathVelocity = -Vector3.right * this._speed * CONST.CELL_SIZE.x;
        this._time = 0f;
        this._phase = BOMBER_PHASE.DEATH_START;
        this.PlayAnim(2, this._time);
    }
    public override bool CanCollide()
    {
        return false;
    }
    public override TorreNor.Box _GetCollider()
    {
        if ((int)this._phase < 2)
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
    protected virtual TorreNor.IntersectResult IsCollisionCircleEnemy(TorreNor.Circle collider)
    {
        TorreNor.IntersectResult result = TorreNor.IntersectResult.noExist;
        return result;
    }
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
        if ((int)this._phase >= 2)
        {
            return;
        }
        base.Slowdown(time);
    }
    private void SaveDefaultValues()
    {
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
        if ((int)this._phase >= 2)
        {
            return;
        }
        base.Poison(time);
    }
    protected override void SetDefaultEffect()
    {
        base.SetDefaultEffect();
        if (this._animSpeed != null)
        {
            this.anim[this.animName[0]].speed = this._animSpeed[0];
            this.anim[this.animName[1]].speed = this._animSpeed[1];
        }
    }
    protected override float GetCoef()
    {
        float num = base.GetCoef();
        if (this._slowdownTime > 0f && 
			((int)this._phase == 0 || this._phase == BOMBER_PHASE.DESCENT)
		)
        {
            num = 0.5f;
        }
        return num;
    }
    public override bool CanEat()
    {
        return false;
    }
    public override void StartEat()
    {
        base.StartEat();
        this.anim[this.animName[(int)this._currentAnim]].speed = 0f;
    }
    public override void ApplyDamage(float value, bool burn)
    {
        if (this._health <= 0f || this._isEating)
        {
            return;
        }
        bool flag = this._health > 0f && !this._isEating && this._slowdownTime > 0f;
        base.ApplyDamage(value, burn);
        if (flag && this._health <= 0f)
        {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PILOT_SLOW);
        }
    }
}
