/*
 * Straight-flying cucumber shot that stops at the first enemy its circle touches. It deals splash
 * damage, poisons every enemy in the splash circle, slows them too at upgrade level 2 or more, and
 * plays its effect.
 */
using UnityEngine;
using TorreNor;

public class CucumberAmmo : BaseAmmo
{
	protected override void Init ()
	{
		_damage = Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) < 1 ? 1.76f : 1.76f;
		if(Upgrade.IsAddDamage()){
			_damage += 1.01f;
		}
		this._damageRadius = 1.3f;
		this._radius = 0.25f;
	}

	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
		Circle collider = new Circle( new Vector2(newPosition.x, newPosition.y), this._radius * CONST.CELL_RADIUS);
		IsCollisionCircleEnemy(collider);
	}

	/// <summary>
	/// Empty so the sprite keeps its orientation instead of turning to the velocity.
	/// </summary>
	protected override void SetRotation (Vector3 velocity)
	{
	}

	protected override void Impact (BaseEnemy enemy)
	{
		base.Impact (enemy);
		MakeSplashDamage(-1, false);
		// Poison multiplier is 4 with no upgrade and 6 from upgrade level 1.
		MakeSplashPoison( (Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) > 0 ? 1.5f : 1.0f) * 4f);
		if(Upgrade.GetValue(UPGRADE_ENTITY.CUCUMBER) > 1){
			MakeSplashSlowdown();
		}
		Effect(transform.position);
		Destroy(gameObject);
	}

	protected override void UpdatePosition(float deltaTime)
	{
		_transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}

}
