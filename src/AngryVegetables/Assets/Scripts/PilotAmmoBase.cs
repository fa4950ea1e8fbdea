/*
 * Falling bomb shared by pilot projectiles. It starts at zero scale and grows as it falls under
 * gravity. It explodes on touching an enemy, or on touching a shelf that a jump enemy stands on,
 * and then deals burning splash damage.
 */
using UnityEngine;
using TorreNor;

public class PilotAmmoBase : BaseAmmo{
	protected override void Init ()
	{
		this._radius = 0.25f;
		// Zero scale hides the bomb until the first UpdatePosition sets a size.
		_transform.localScale = new Vector3(0,0,1);
	}
	
	protected override void UpdatePosition (float deltaTime)
	{
        Vector3 prevPos = _transform.position;
        // Works out to start + v·t + 0.2·GRAVITY·CELL_SIZE.y·t², a gravity path at one fifth
        // strength.
        _transform.position = _startPosition + (_startVelocity + CONST.GRAVITY * 0.2f * deltaTime * CONST.CELL_SIZE.y) * deltaTime;
        // Heading uses the reverse of this frame's displacement.
        SetRotation(prevPos - _transform.position);
        
		// Scale grows at 0.5 per second and stops at 0.4, reached after 0.8 s.
		float scale = Mathf.Min(0.4f, 0.5f * deltaTime);
		_transform.localScale = new Vector3(scale, scale, 1);
	}

	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
		Circle collider = new Circle(new Vector2(newPosition.x, newPosition.y), this._radius * CONST.CELL_RADIUS);

        IntersectResult intersect = IsCollisionCircleEnemy(collider);
        if (!intersect.isExist)
        {
            intersect = IntersectResult.noExist;
            // A shelf alone does not stop the bomb; it explodes only if a jump enemy is on that
            // shelf, and otherwise passes through.
            foreach (Shelf shelf in Shelf.all)
            {
                intersect = shelf.IsCollision(collider);
                if (intersect.isExist)
                {
                    foreach (JumpEnemy jumpEnemy in JumpEnemy.all)
                    {
                        if (jumpEnemy.IsOnShelf(shelf))
                        {
                            Impact(null);
                            return;
                        }
                    }
                }
            }
        }
    }

	protected override void Impact (BaseEnemy enemy)
	{
		base.Impact (enemy);
		MakeSplashDamage(true);
		Destroy(gameObject);
	}
}
