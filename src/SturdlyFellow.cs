/*
 * SturdlyFellowClick forwards pointer presses at enemy priority to a bird, which handles the
 * click. SturdyFellow is a flying enemy with 7 health. Being destroyed while eating under a
 * slowdown unlocks an achievement.
 */
using UnityEngine;

public class SturdlyFellowClick : InputElementBase
{

	public BirdEnemy bird;

	public override PRIORITY priority { get { return PRIORITY.EMENY; } }

	public override InputElementBase Press(Vector2 position)
	{
		// Returning this claims the press; null lets other input elements handle it, which always
		// happens while paused.
		if (!GameLogic.isPause && bird.Click(position)) return this;
		return null;
	}
}

public class SturdyFellow : BirdEnemy
{

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 7f;

		_speed = 1f * (1f + (Random.value*2f - 1f) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];	
		// Only the WALK clip is timed, to half a cell width at _speed.
		animLength[(int)ANIM.WALK] = 0.5f * CONST.CELL_SIZE.x / _speed;
		
		anim[animName[(int)ANIM.WALK]].speed = anim[animName[(int)ANIM.WALK]].length / animLength[(int)ANIM.WALK];
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (_slowdownTime > 0f && _isEating) APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.SLOW_QUICK);
	}
}
