/*
 * Tomato shot that flies on a parabola, deals splash damage around the first enemy it touches, and
 * slows enemies in the splash from tomato upgrade level 2.
 */
using UnityEngine;
using TorreNor;

public class TomatoAmmo : BaseAmmo
{
    public MeshFilter mf;
    public Mesh[] bulletMeshes;

    protected override void Init ()
	{
		// 2.51 damage, or 4.01 from upgrade level 1, plus 1.01 with the extra-damage upgrade.
		_damage = Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) < 1 ? 2.51f : 4.01f;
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
        MakeSplashDamage(1, false);
		// Slowdown needs an upgrade level above 1.
		if(Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) > 1){
			MakeSplashSlowdown();
		}
		Destroy(gameObject);
	}
}
