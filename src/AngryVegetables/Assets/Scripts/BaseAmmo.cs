/*
 * Base behaviour for a thrown projectile: Throw records a start point and velocity, then each
 * unpaused frame Update advances the elapsed time, lets the subclass place the object in
 * UpdatePosition, and either removes it once it leaves the field or passes the old and new
 * positions to CheckCollision. Subclasses set _damage, _damageRadius and _radius in Init, which
 * Start calls, and react to hits in Impact. The collision helpers scan the static enemy and shelf
 * lists and call Impact on a hit. The splash helpers affect every enemy whose collider meets a
 * circle of _damageRadius cells around the projectile.
 */
using UnityEngine;
using TorreNor;

public class BaseAmmo : MonoBehaviour
{
	public  ParticleEmitter 	effect;

	protected Transform 		_transform;
	protected float				_damage;
	protected float				_damageRadius;
	protected float				_radius;
	protected float				_time;
	protected Vector3			_startPosition;
	protected Vector3			_startVelocity;

	public int 					ammoId = -1;
	/// <summary>
	/// Shared by every projectile and overwritten whenever an Impact reaches the base method;
	/// AeroEnemy compares it with its own id when it dies.
	/// </summary>
	public static int ammo = -1;

	public void Awake(){
		_transform = transform;
		// Awake runs before Start, so the size multiplier is applied once before Init.
		transform.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
	}
	public void Start () {
		Init();
	}

	protected virtual void Init(){}

    protected virtual void SetRotation(Vector3 velocity)
	{
        // Atan2 gives the heading in radians, converted to degrees about z; a velocity of (1,1)
        // gives 45.
        _transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(velocity.y, velocity.x) * 180 / Mathf.PI);
	}

	public virtual void Throw(Vector2 velocity)
	{
		_time = 0;
		_startPosition = _transform.position;
		// Depth is pinned to -7 whatever z the thrower had.
		_startPosition.z = -7;
        _startVelocity = new Vector3(velocity.x, velocity.y, 0);
        SetRotation(_startVelocity);
    }
	
	public virtual void Update () {
		if(GameLogic.isPause){
			return;
		}
		// _time is total time since Throw, and that total is what UpdatePosition receives despite
		// its parameter name.
		_time += Time.deltaTime;
		Vector3 oldPos = _transform.position;
		UpdatePosition(_time);
		Vector3 newPos = _transform.position;
		// Removal bounds are left of column -1, right of column 13, or below row 9, measured at
		// cell centres.
		if(newPos.x < PathClass.XToCellCenterX(-1) || newPos.x > PathClass.XToCellCenterX(13) || newPos.y < PathClass.YToCellCenterY(9)){
			// Peas are only deactivated, which matches PeasAmmo.Impact deactivating instead of
			// destroying.
			if(this is PeasAmmo){
				gameObject.SetActiveRecursively(false);
			}else{
				Destroy(gameObject);
			}
		}else{
			CheckCollision(oldPos, newPos, _time);
		}
	}
	protected virtual void UpdatePosition(float deltaTime){}
	protected virtual void CheckCollision(Vector3 oldPosition, Vector3 newPosition){}
	/// <summary>
	/// Update calls this form; it forwards to the two-position form that most subclasses override.
	/// </summary>
	protected virtual void CheckCollision(Vector3 oldPosition, Vector3 newPosition, float deltaTime){
		CheckCollision(oldPosition, newPosition);
	}

	protected IntersectResult IsCollisionPointEnemy(Segment collider){
		return IsCollisionPointEnemy(collider,false,null);
	}

	/// <summary>
	/// With allEnemies false the loop stops at the first hit; with it true every enemy is tested
	/// and may get Impact, and the returned value is the one for the last enemy tested.
	/// excludeEnemy is skipped entirely.
	/// </summary>
	protected IntersectResult IsCollisionPointEnemy(Segment collider,bool allEnemies, BaseEnemy excludeEnemy){
		IntersectResult intersect = IntersectResult.noExist;

		var _all = BaseEnemy.all;

		foreach(BaseEnemy enemy in _all){
			if(enemy == excludeEnemy)continue;
			intersect = enemy.IsCollision(collider);
			if(intersect.isExist){
				Impact(enemy);
				if(!allEnemies){
					break;
				}
			}
		}
		return intersect;
	}
	/// <summary>
	/// A shelf hit calls Impact with a null enemy and stops at the first shelf hit.
	/// </summary>
	protected IntersectResult IsCollisionPointShelf(Segment collider){
		IntersectResult intersect = IntersectResult.noExist;

		var _all = Shelf.all;

		foreach(Shelf shelf in _all){
			intersect = shelf.IsCollision(collider);
			if(intersect.isExist){
				Impact(null);
				break;
			}
		}
		return intersect;
	}



	/// <summary>
	/// Returns on the first enemy hit, so one call triggers at most one Impact.
	/// </summary>
	protected IntersectResult IsCollisionCircleEnemy(Circle collider){
		IntersectResult intersect = IntersectResult.noExist;
		
		var _all = BaseEnemy.all;
		
		foreach(BaseEnemy enemy in _all){
			intersect = enemy.IsCollision(collider);
			if(intersect.isExist){
				Impact(enemy);
				return intersect;
			}
		}
		return intersect;
	}
	protected IntersectResult IsCollisionCircleShelf(Circle collider){
		IntersectResult intersect = IntersectResult.noExist;

		var _all = Shelf.all;

		foreach(Shelf shelf in _all){
			intersect = shelf.IsCollision(collider);
			if(intersect.isExist){
				Impact(null);
				break;
			}
		}
		return intersect;
	}

	protected virtual void Impact(BaseEnemy enemy){
		ammo = ammoId;
	}
	protected void MakeDamage(BaseEnemy enemy){
		enemy.ApplyDamage(_damage);
	}
	protected void MakeSplashDamage(bool burn){
		MakeSplashDamage(0, burn);
	}
	protected void MakeSplashDamage(int boomId, bool burn){
		// _damageRadius is in cells; 1.4 becomes 1.4 * CELL_RADIUS world units.
		Boom.Show( _transform.position, _damageRadius * CONST.CELL_RADIUS, _damage, true, boomId, burn);
	}
	protected void MakeSplashSlowdown(){
		var _all = BaseEnemy.all;

		foreach(BaseEnemy enemy in _all){
			// Every enemy inside the circle is slowed; there is no cap on how many.
			IntersectResult intersect = CollisionClass.GetIntersect( new Circle(_transform.position, _damageRadius * CONST.CELL_RADIUS), enemy.GetCollider());
			if(intersect.isExist){
				enemy.Slowdown(5f);
			}
		}
	}
	protected void MakeSplashPoison(){
		MakeSplashPoison(1.0f);
	}
	/// <summary>
	/// mul is passed unchanged to each enemy's Poison.
	/// </summary>
	protected void MakeSplashPoison(float mul){
		var _all = BaseEnemy.all;

		foreach(BaseEnemy enemy in _all){
			IntersectResult intersect = CollisionClass.GetIntersect( new Circle(_transform.position, _damageRadius * CONST.CELL_RADIUS), enemy.GetCollider());
			if(intersect.isExist){
				enemy.Poison(mul);
			}
		}
	}
	protected void MakeSplashFreeze(){
		var _all = BaseEnemy.all;

		foreach(BaseEnemy enemy in _all){
			IntersectResult intersect = CollisionClass.GetIntersect( new Circle(_transform.position, _damageRadius * CONST.CELL_RADIUS), enemy.GetCollider());
			if(intersect.isExist){
				enemy.Freeze(4f);
			}
		}
	}

	protected void Effect(Vector3 position)
	{
		// With no prefab assigned nothing is spawned. The emitter is parented to the projectile's
		// parent, so destroying the projectile does not take the effect with it.
		if(effect){
			ParticleEmitter emitter = (ParticleEmitter)Instantiate(effect);
			emitter.transform.parent = transform.parent;
			emitter.transform.position = position;
		}
	}
}
