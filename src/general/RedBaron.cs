/*
 * RedBaron has 8 health and a difficulty-scaled speed of 1 ±20%.
 */
using UnityEngine;

public class RedBaron : PilotBase
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 8f;

		_speed = 1f * (1f + (Random.value*2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];
	}

}
