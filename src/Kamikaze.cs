/*
 * The Kamikaze is a jumping enemy carrying a wick that detonates at the wick's position when its
 * attack starts. The wick object queries WickEnabled and calls FireWick for the sound. The wick is
 * disabled while jumping into column 2 and after a burning death.
 */
using UnityEngine;

public class Kamikaze : JumpEnemy
{

	public KamikazeWick wick;
	public AudioClip specSound;


	public override void Init()
	{
		base.Init();
		_healthMax = _health = 6f;

		// A positive move speed from the game parameters overrides the 0.7 default.
		var speed = GameLogic.kamikazeParameter.moveSpeed > 0f ? GameLogic.kamikazeParameter.moveSpeed : 0.7f;
		// With speed 0.7 and Random.value 0.5 the length is 0.5 / 0.7 ≈ 0.71, before the
		// difficulty multiplier.
		animLength[(int)ANIM.MOVE] = 0.5f * (1f + (Random.value*2f - 1f) * 0.15f) / (speed) / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[(int)ANIM.MOVE]].speed = anim[_animName[(int)ANIM.MOVE]].length / animLength[(int)ANIM.MOVE];
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_phase == JUMP_ENEMY_PHASE.JUMP) {
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y + 0.5f * CONST.CELL_RADIUS),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 2.1f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.5f * CONST.CELL_RADIUS, transform.position.y + 1.5f * CONST.CELL_RADIUS));
	}
	
	protected override void NextPhase(bool blend)
	{
		if (_phase == JUMP_ENEMY_PHASE.ATTACK_START)
		{
			// The blast is centred on the wick rather than the body; the object is destroyed, and
			// base.NextPhase still runs.
			Boom.Show(wick.transform.position, 2f * CONST.CELL_RADIUS, 5.1f, false, 0, false);
			Object.Destroy(gameObject);
		}
		base.NextPhase(blend);

		// Checked after base.NextPhase so _phase is the new phase. A jump starting towards column
		// 2 turns the wick off for the jump loop duration.
		if (_phase == JUMP_ENEMY_PHASE.JUMP_START && _nextNode.x == 2) 
		{			
			wick.Disable(animLength[(int)JumpEnemy.ANIM.JUMP_LOOP]);
		}
	}

	public bool WickEnabled()
	{
		// Depends on phase enum order: lit from MOVE_TO_CELL through ATTACK_START, and never while
		// burning.
		return _phase >= JUMP_ENEMY_PHASE.MOVE_TO_CELL && _phase <= JUMP_ENEMY_PHASE.ATTACK_START && _burnTime <= 0f;
	}

	public void FireWick()
	{
		PlaySound(specSound);
	}

	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);

		if (burn) wick.Disable(1f);
	}
}
