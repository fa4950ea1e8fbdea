/*
 * Heavy infantry is a jumping enemy with 5 health, a difficulty-scaled walk clip and a taller
 * collider while in its JUMP phase.
 */
using UnityEngine;

public class HeavyInfantry : JumpEnemy
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 5f;

		// With Random.value 0.5 the length is 1 / 0.5 = 2, divided by the difficulty multiplier;
		// the jitter makes it range from 1.7 to 2.3.
		animLength[2] = (1f + (Random.value*2f - 1f) * 0.15f) / 0.5f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
	}
	
	public override TorreNor.Box _GetCollider()
	{
		if (_phase == JUMP_ENEMY_PHASE.JUMP) {
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.5f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.3f * CONST.CELL_RADIUS));
	}
}
