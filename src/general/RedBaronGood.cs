/*
 * RedBaronGood has 8 health and a speed of 1.2 ±20%, not scaled by difficulty.
 */
using UnityEngine;

public class RedBaronGood : GoodPilotBase
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 8f;

		_speed = 1.2f * (1f + (Random.value*2f - 1f) * 0.2f);
	}

}
