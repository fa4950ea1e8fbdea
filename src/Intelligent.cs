using UnityEngine;

public class Intelligent : BirdEnemy
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 3.5f;
		// Speed is 1.3 times the base with a ±20% spread, scaled by difficulty.
		_speed = 1.3f * (1f + (Random.value * 2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];
		// One walk cycle covers a full cell width.
		animLength[(int)ANIM.WALK] = animLength[(int)ANIM.WALK_LOOP] = CONST.CELL_SIZE.x / _speed;
		anim[animName[(int)ANIM.WALK]].speed = anim[animName[(int)ANIM.WALK]].length / animLength[(int)ANIM.WALK];
		anim[animName[(int)ANIM.WALK_LOOP]].speed = anim[animName[(int)ANIM.WALK_LOOP]].length / animLength[(int)ANIM.WALK_LOOP];
	}
}
