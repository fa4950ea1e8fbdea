/*
 * Elusive is a flying enemy with 11 health and a slow, difficulty-scaled speed whose walk clips
 * are timed to that speed.
 */
using UnityEngine;

public class Elusive : BirdEnemy
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 11f;

		_speed = 0.75f * (1f + (Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];	
		// Both walk clips are timed to cross half a cell width at _speed, so a slower bird gets
		// longer clips.
		animLength[(int)ANIM.WALK] = animLength[(int)ANIM.WALK_LOOP] = 0.5f * CONST.CELL_SIZE.x / _speed;
		anim[animName[(int)ANIM.WALK]].speed = anim[animName[(int)ANIM.WALK]].length / animLength[(int)ANIM.WALK];
		anim[animName[(int)ANIM.WALK_LOOP]].speed = anim[animName[(int)ANIM.WALK_LOOP]].length / animLength[(int)ANIM.WALK_LOOP];
	}
}
