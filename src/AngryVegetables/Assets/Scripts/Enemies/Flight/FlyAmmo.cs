/*
 * Flying object that enters from a fixed point on the left and moves right in a sine wave. A tap
 * while it is in MOVE switches it to ATTACK, where it keeps its horizontal speed and falls on a
 * parabola. In ATTACK it damages the first enemy within 0.5 units by 1, plays its effect and
 * destroys itself. It is also destroyed once it reaches y -4.5.
 */
using UnityEngine;
using TorreNor;

public class FlyAmmo : InputElementBase {

	public ParticleEmitter effect;

	private FLY_ENEMY_PHASE _phase;

	private Vector3 _startPosition;
	private float _time;

	//Physics
	private float _moveSpeed;               // горизонтальнаяскорость при полете

	private float _flyFrequency;            // частота пульсации (в радианах за секунду)
	private float _flyPhase;                // начальная фаза пульсации (в радианах)

	private float _flyAcceleration;         // ускорениепри паденииЦ

	public void Start(){
		StartMove();
	}
	
	public virtual void Update ()
	{
		_time += Time.deltaTime; 

		// Destroy takes effect at the end of the frame, so the phase switch below still runs this
		// frame.
		if( transform.position.y <= -4.5f )
		{
			Destroy(gameObject);
		}

		switch(_phase)
		{
			case FLY_ENEMY_PHASE.MOVE:
				Move();
				break;
			
			case FLY_ENEMY_PHASE.ATTACK:
				Attack();
				break;
		}
	}
	
	protected virtual void StartMove()
	{
		
		// Horizontal speed is 0.45 to 0.55 units per second.
		_moveSpeed = 0.5f * (0.9f + Random.value * 0.2f);
		
		// Frequency is 0.7 to 1.3 radians per second with a starting phase between 0 and pi, so
		// objects do not bob in step.
		_flyFrequency = 0.7f + Random.value * 0.6f;
		_flyPhase = Random.value * Mathf.PI;
		
		_phase = FLY_ENEMY_PHASE.MOVE;
		_time = 0;
		transform.position = _startPosition = new Vector3(-5.2f, 2.8f, -0.05f); // начальная позиция
	}
	
	private void  Move()
	{
		Vector3 oldPosition = transform.position;
		// Vertical swing is a quarter of a cell height above and below the start line.
		transform.position = _startPosition + new Vector3(
			_moveSpeed * _time,
			0.25f*CONST.CELL_SIZE.y * Mathf.Sin(_time * _flyFrequency + _flyPhase),
			0
			);
   		Vector3 newPosition = transform.position;
		
		// Heading comes from this frame's displacement; with zero displacement Atan2 returns 0,
		// giving an angle of 0.
		SetRotation(newPosition - oldPosition);
	}
	
	
	protected void StartAttack()
	{
		
		_phase = FLY_ENEMY_PHASE.ATTACK;
		// Rebasing the start point and clock keeps the path continuous when the fall begins.
		_startPosition = transform.position;
		_time = 0;
		
		_flyAcceleration = 2f;
	}
	
	protected void Attack()
	{
		
		Vector3 oldPosition = transform.position;
		// The drop is 2·t², so after 1 s it is 2 units below where the attack began.
		transform.position = _startPosition + new Vector3(_moveSpeed * _time, -_flyAcceleration * _time*_time, 0);
		Vector3 newPosition = transform.position;

		SetRotation(newPosition - oldPosition);

		if (IsCollision(transform.position).isExist)
		{
			Destroy(gameObject);
		}

		
	}
	
	private void SetRotation(Vector3 velocity)
	{
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(velocity.y, velocity.x) * 180 / Mathf.PI);
	}
	
	protected void Boom(Vector3 position)
	{
		if(effect){
			ParticleEmitter emitter = (ParticleEmitter)Instantiate(effect);
			emitter.transform.position = position;
		}
	}
	
	protected IntersectResult IsCollision(Vector3 position)
	{
		// Radius is 0.5 world units, not scaled by CELL_RADIUS as in the BaseAmmo helpers.
		Circle collider = new Circle(new Vector2(position.x, position.y), 0.5f);
		
		foreach(BaseEnemy enemy in BaseEnemy.all){
			IntersectResult intersect = enemy.IsCollision(collider);
			if(intersect.isExist){
				
				Boom(position);
				enemy.ApplyDamage(1f);
				
				return intersect;
			}
		}
		return IntersectResult.noExist;
	}

    private bool HitTest(Vector2 position)
    {
        Vector2 v = new Vector2(transform.position.x, transform.position.y) - position;

        // The hit area is a square one cell wide around the object, with strict bounds.
        float r = (CONST.CELL_SIZE.x * 0.5f);
        return v.x < r && v.x > -r && v.y < r && v.y > -r;
    }

    public override InputElementBase Press(Vector2 position)
    {
        // Taps only count during MOVE; after that Press returns null and the tap is left to other
        // elements.
        if (_phase == FLY_ENEMY_PHASE.MOVE && HitTest(position))
        {
            StartAttack();
            return this;
        }

        return null;
    }
}
