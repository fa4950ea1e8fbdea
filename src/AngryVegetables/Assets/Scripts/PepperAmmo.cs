/*
 * Pepper shot that flies on a parabola and, on touching the first enemy, leaves a Fire at the hit
 * point carrying the shot's damage.
 */
using UnityEngine;
using TorreNor;

public class PepperAmmo : BaseAmmo
{
    public Fire fire;

	protected override void Init ()
	{
		_damage = Upgrade.GetValue(UPGRADE_ENTITY.PEPPER) < 1 ? 2.51f : 4.01f;
		if(Upgrade.IsAddDamage()){
			_damage += 1.01f;
		}
		this._damageRadius = 1.2f;
		this._radius = 0.25f;
	}

	protected override void UpdatePosition (float deltaTime)
	{
		_transform.position = PathClass.CalculatePositionParabola(_startPosition, _startVelocity, deltaTime);
	}

	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
		Circle collider = new Circle(new Vector2(newPosition.x, newPosition.y), this._radius * CONST.CELL_RADIUS);

        IsCollisionCircleEnemy(collider);
    }

	protected override void Impact (BaseEnemy enemy)
	{
		base.Impact (enemy);
		// Destroy is deferred to the end of the frame, so the transform below is still usable.
		Destroy(gameObject);
        Fire f = (Fire)Instantiate(fire);
        f.transform.parent = transform.parent;
        f.transform.position = transform.position;
        // The fire takes 2.51, or 4.01 when upgraded, plus 1.01 with the extra-damage upgrade.
        f.damage = _damage;
    }
}
