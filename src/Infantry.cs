/*
 * Infantry is a small jumping enemy with 3.5 health whose attack is an explosion at its own
 * position that destroys it. Damage handling credits two progress counters for hits that kill it:
 * one while it is still approaching, one while it is starting its attack.
 */
using UnityEngine;

public class Infantry : JumpEnemy
{
	public override void Init()
	{
		base.Init();
		_healthMax = _health = 3.5f;

		animLength[2] = (1f + (Random.value*2f - 1f) * 0.15f) / 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
	}

	public override TorreNor.Box _GetCollider()
	{
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1f * CONST.CELL_RADIUS));
	}

	protected override void NextPhase(bool blend)
	{
		if (_phase == JUMP_ENEMY_PHASE.ATTACK_START)
		{
			// When ATTACK_START ends, a blast two cells in radius is shown and the object is
			// destroyed; base.NextPhase still runs afterwards.
			Boom.Show(transform.position, 2f * CONST.CELL_RADIUS, 5.1f, false, 0, false);
			Object.Destroy(gameObject);
		}
		base.NextPhase(blend);
	}

	public override void ApplyDamage(float value, bool burn)
	{
		// Hits on a dead or eating enemy are ignored, so a kill is counted at most once.
		if (_health <= 0f || _isEating) return;

		// State is captured before base.ApplyDamage changes health and phase. This way the
		// counters below credit only a hit that takes a live enemy in that phase down to zero.
		var isAlive = _health > 0f && !_isEating && _phase >= 0 && _phase < JUMP_ENEMY_PHASE.MOVE_IN_CELL;
		var isGrenade = _health > 0f && !_isEating && _phase == JUMP_ENEMY_PHASE.ATTACK_START;

		base.ApplyDamage(value, burn);

		if (isAlive && _health <= 0f) APvDZ_Progress.IncParam(ACHIEVEMENT.DESCENT);
		if (isGrenade && _health <= 0f) APvDZ_Progress.IncParam(ACHIEVEMENT.INFANTRY_GRENADE);
	}
}
