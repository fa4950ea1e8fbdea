/*
 * Pilot is a flying enemy with 5 health and a difficulty-scaled speed of 1 ±20%. It never reports
 * circle collisions with other enemies.
 */
using UnityEngine;

public class Pilot : PilotBase
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 5f;

		_speed = 1f * (1f + (Random.value*2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];
	}
	
	protected override TorreNor.IntersectResult IsCollisionCircleEnemy(TorreNor.Circle collider)
	{
		return TorreNor.IntersectResult.noExist;
	}

}
