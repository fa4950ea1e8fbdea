/*
 * PilotGood has 5 health and a speed of 1.4 ±20%, not scaled by difficulty.
 */
using UnityEngine;

public class PilotGood : GoodPilotBase
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 5f;

		_speed = 1.4f * (1f + (Random.value*2f - 1f) * 0.2f);
	}

}
