/*
 * Jackson is a jumping enemy with 12 health that enters a one-time frenzy once its health falls
 * below 60% of its maximum. The frenzy plays a special animation and sound, then a flash text when
 * it ends. Afterwards _spc swaps the walk clip for a faster one and makes movement prefer nodes on
 * the current shelf. A kill during the frenzy and eating while destroyed each advance progress
 * counters.
 */
using System.Collections;
using UnityEngine;

public class Jackson : JumpEnemy
{

	private bool _spc;
	public AudioClip specSound;

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 12f;

		// Base walk length is 1 / 0.5 = 2 with ±15% jitter, divided by the difficulty multiplier.
		animLength[(int)ANIM.MOVE] = (1f + (Random.value*2f - 1f) * 0.15f) / 0.5f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[(int)ANIM.MOVE]].speed = anim[_animName[(int)ANIM.MOVE]].length / animLength[(int)ANIM.MOVE];

		// The frenzy walk is 0.4 times as long. For example, Random.value 0.5 gives 2 × 0.4 = 0.8
		// against the normal 2.
		animLength[(int)ANIM.MOVE2] = (1f + (Random.value*2f - 1f) * 0.15f) / 0.5f * 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[(int)ANIM.MOVE2]].speed = anim[_animName[(int)ANIM.MOVE2]].length / animLength[(int)ANIM.MOVE2];

	}

	public override TorreNor.Box _GetCollider()
	{
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 1.4f * CONST.CELL_RADIUS));
	}

	protected override float PlayAnim(int anim, float time, bool blend)
	{
		if (_spc) 
		{
			if (anim == (int)ANIM.MOVE) { anim = (int)ANIM.MOVE2; }
		}

		return base.PlayAnim(anim, time, blend);
	}

	protected override bool StartSpecial()
	{
		// For 12 max health the threshold is 7.2, so the first special check below that starts the
		// frenzy. _spc keeps it from repeating.
		if (!_spc && _health < 0.6f * _healthMax) 
		{
			_spc = true;

			_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
			PlayAnim((int)ANIM.SPECIAL_1, _time);
			PlaySound(specSound);
			return true;
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		_phase = JUMP_ENEMY_PHASE.SPECIAL_END;
		NextPhase(false);
		ComicsText.Appearance(GetCollider().center + CONST.CELL_RADIUS * Vector2.up, COMICS_TEXT.FLASH);
	}

	protected override void StartMoveToCell(Node node)
	{
		if (!_spc)
		{
			base.StartMoveToCell(node);
		}
		else
		{
			// Candidates come from shelfNodes indexed by _target; if that list is empty, the other
			// index 1 - _target is tried.
			ArrayList nextNodes = _currentNode.shelfNodes[_target];
			if (nextNodes.Count <= 0) nextNodes = _currentNode.shelfNodes[1 - _target];

			Node nextNode = null;
			foreach (Node nd in nextNodes)
			{
				// No break, so the last matching node on the current shelf is used.
				if (nd.shelf == _currentNode.shelf)
				{
					nextNode = nd;
				}
			}

			if (nextNode != null)
			{
				_nextNode = nextNode;

				if (_currentNode.shelf == _nextNode.shelf)
				{
					_phase = JUMP_ENEMY_PHASE.MOVE_TO_CELL;
					PlayAnim((int)ANIM.MOVE, _time);					
				}
				else
				{
					_phase = JUMP_ENEMY_PHASE.JUMP_START;
					PlayAnim((int)ANIM.JUMP_START, _time);
				}
			}
			else
			{
				// Without a same-shelf candidate, normal base movement is used.
				base.StartMoveToCell(node);
			}
		}
	}

	public override void ApplyDamage(float value, bool burn)
	{
		if (_health <= 0f || _isEating) return;

		// Captured before damage, so only a hit that kills a frenzied, non-eating Jackson counts.
		var isFast = _health > 0f && !_isEating && _spc;

		base.ApplyDamage(value, burn);

		if (isFast && _health <= 0f) APvDZ_Progress.IncParam(ACHIEVEMENT.FAST_JACKSON);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (_isEating) APvDZ_Progress.IncParam(ACHIEVEMENT.THRILLER);
	}
}
