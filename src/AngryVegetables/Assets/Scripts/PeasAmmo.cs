/*
 * Straight pea shot that tests the segment between its last two positions, so a fast shot cannot
 * skip past an enemy. From peas upgrade level 2 the first hit ricochets: it turns up to 45° either
 * way, restarts from the hit point, ignores the enemy just hit and deals half damage. The next hit
 * deactivates it.
 */
using UnityEngine;
using TorreNor;

public class PeasAmmo : BaseAmmo
{
	private BaseEnemy _enemy;
	private bool _second;

	/// <summary>
	/// Start runs only once per component, so reinitialising this object later needs this call; it
	/// also clears the excluded enemy.
	/// </summary>
	public void PeasAmmoInit(){
		Init();
		_enemy = null;
	}
	
	protected override void Init ()
	{
		// 0.81 damage, or 1.21 from upgrade level 1, plus 0.21 with the extra-damage upgrade.
		_damage = Upgrade.GetValue(UPGRADE_ENTITY.PEAS) < 1 ? 0.81f : 1.21f;
		if(Upgrade.IsAddDamage()){
			_damage += 0.21f;
		}
		// True means no ricochet is left; below upgrade level 2 the first hit ends the shot.
		_second = Upgrade.GetValue(UPGRADE_ENTITY.PEAS) < 2;
	}
	protected override void CheckCollision (Vector3 oldPosition, Vector3 newPosition)
	{
		Segment collider = new Segment(new Vector2(oldPosition.x, oldPosition.y), new Vector2(newPosition.x, newPosition.y));
		
		IsCollisionPointEnemy(collider,false,_enemy);
	}
	
	protected override void Impact (BaseEnemy enemy)
	{
        // Bumps the shared hit counter and reports the achievement on every hit once the counter
        // reaches 5.
        if (++Peas.hitCount >= 5) APvDZ_Progress.IncParam(ACHIEVEMENT.PEAS_AMMO);
		base.Impact (enemy);
		MakeDamage(enemy);
		Effect(transform.position);
		if(!_second){
			_enemy = enemy;
			_second = true;
			_startPosition = transform.position;
			// Rotates the velocity about z by a random angle from -45 to 45 degrees.
			_startVelocity = Matrix4x4.TRS(Vector3.zero,Quaternion.AngleAxis(Random.value *90.0f-45.0f,Vector3.forward), Vector3.one).MultiplyVector(_startVelocity);

			SetRotation(_startVelocity);
			_time = 0;
			// Ricochet damage is halved; 1.21 becomes 0.605.
			_damage *= 0.5f;
		}else{
			gameObject.SetActiveRecursively(false);
		}
    }
	protected override void UpdatePosition (float deltaTime)
	{
		_transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
	}

	protected override void SetRotation(Vector3 velocity)
	{
	}
}
