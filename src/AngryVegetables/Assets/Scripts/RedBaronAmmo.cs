/*
 * Red baron bomb with 10 damage and a 1.8-cell splash, on the shared pilot bomb behaviour.
 */
using UnityEngine;
using TorreNor;

public class RedBaronAmmo : PilotAmmoBase
{
	protected override void Init()
	{
		_damage = 10f;
		_damageRadius = 1.8f;
		base.Init();
	}
}
