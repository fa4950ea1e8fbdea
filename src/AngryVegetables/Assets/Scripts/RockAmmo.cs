/*
 * Straight-flying rock whose size depends on how fast it is thrown downward. On touching the first
 * enemy it deals splash damage, slows every enemy in the splash and shows POW.
 */
using UnityEngine;
using TorreNor;

public class RockAmmo : BaseAmmo
{
	protected override void Init ()
	{
		_damage = 5f;
		this._damageRadius = 0.5f;
		this._radius = 0.415f;
	}
	
	protected override void UpdatePosition(float deltaTime)
	{
		_transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}
	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
		Circle collider = new Circle(new Vector2(newPosition.x, newPosition.y), this._radius * CONST.CELL_RADIUS);

        IsCollisionCircleEnemy(collider);
    }
	
	protected override void Impact (BaseEnemy enemy)
	{
		base.Impact (enemy);
		MakeSplashDamage(3, false);
		MakeSplashSlowdown();
		Destroy(gameObject);
		
		ComicsText.Appearance(transform.position, COMICS_TEXT.POW);
	}

	protected override void SetRotation(Vector3 velocity)
	{
	}

	public override void Throw(Vector2 velocity)
	{
		// Scale is -velocity.y / 8: a throw at -8 keeps the radius at 0.415 and enlarges the mesh
		// by 0.415/0.3, while -4 halves the radius. Init resets _radius to 0.415, so this scaling
		// only holds if Init has already run.
		float scale = - velocity.y / 8f;
		transform.localScale *= scale * 0.415f / 0.3f;
		_radius *= scale;
		base.Throw(velocity);
		// A random tumble angle replaces any heading; SetRotation is empty here.
		_transform.eulerAngles = new Vector3(240 + 60 * Random.value, 90 , 270); // Random rotation
	}
}
