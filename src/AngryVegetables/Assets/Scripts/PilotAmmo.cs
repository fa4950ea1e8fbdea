/*
 * Pilot bomb with 4 damage and a 1.3-cell splash, set before base.Init fills in the shared radius
 * and starting scale.
 */
using UnityEngine;
using TorreNor;

public class PilotAmmo : PilotAmmoBase
{
	protected override void Init ()
	{
		_damage = 4f;
		_damageRadius = 1.3f;
		base.Init();
	}
}
