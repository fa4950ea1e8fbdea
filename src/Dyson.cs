/*
 * Dyson is a heavy jumping enemy with 145 health and a collider two cells tall. Its special
 * behaviour hooks into the jump phase cycle in two ways. After a jump ends it lands into a run of
 * idle loops before moving on. While walking to a cell it can switch to its special animation with
 * a sound. Its death skips the burn variant and starts the win sequence. Destroying it once its
 * death loop is reached ends the game with a true result.
 */
using UnityEngine;

public class Dyson : JumpEnemy
{

	/// <summary>
	/// Animation names are looked up by the base class through the animName index, so an entry's
	/// position is its animation id.
	/// </summary>
	protected static readonly string[] _animName = new [] { "NO", "idle", "mov", "jump_start", "jump", "jump_end", //0-5
															   "mov2", "jump_start2", "jump2", "jump_end2", //6-9
															   "spc", "NO", //10
															   "at", "at_loop", "at2", "at_loop2", //12-15
															   "death", "death_loop", "death2", "death_loop2" //16-19
													   };

	protected override string[] animName { get { return _animName; } }

	public AudioClip[] sounds;
	private int _idleCount;

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 145f;
		// The walk clip gets a target length of 10 with a random ±15% jitter, so it ranges from
		// 8.5 to 11.5. For example, Random.value 0.5 gives (1 + 0) / 0.1 = 10.
		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.1f;
		// Setting speed to clip length divided by target length makes the clip play out over
		// exactly animLength[2].
		anim[animName[2]].speed = anim[animName[2]].length / animLength[2];
	}

	public override TorreNor.Box _GetCollider()
	{
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.3f * CONST.CELL_RADIUS, transform.position.y + 2f * CONST.CELL_RADIUS));
	}

	protected override bool StartSpecial()
	{
		if (_phase == JUMP_ENEMY_PHASE.JUMP_END)
		{
			_currentNode = _nextNode;
			_phase = JUMP_ENEMY_PHASE.LAND_END;
			PlayAnim(1, _time);
			// This first idle play counts as one of six. NextPhase replays idle while the
			// decremented counter stays above zero, so idle runs six times before base phase
			// handling resumes.
			_idleCount = 6;
			return true;
		}
		else if (_phase == JUMP_ENEMY_PHASE.MOVE_TO_CELL && Random.value <= 5.2f)
		{
			_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
			PlayAnim((int)ANIM.SPECIAL_1, _time);
			PlaySound(sounds[1]);
			return true;
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		_phase = JUMP_ENEMY_PHASE.SPECIAL_END;
		NextPhase(false);
	}

	protected override void NextPhase(bool blend)
	{
		if (_phase == JUMP_ENEMY_PHASE.LAND_END)
		{
			// Pre-decrement: on the sixth end of LAND_END the counter reaches 0, and control falls
			// through to base.NextPhase.
			if ((--_idleCount) > 0)
			{
				PlayAnim(1, _time);
				return;
			}
		}
		if (_phase == JUMP_ENEMY_PHASE.JUMP)
		{
			// The landing sound and camera shake happen as the JUMP phase finishes, before the
			// base class advances it.
			PlaySound(sounds[0]);
			CameraDebug.Shake(1.5f);
		}
		base.NextPhase(blend);
	}

    public override void OnDestroy()
	{
		base.OnDestroy();

	    if (_phase == JUMP_ENEMY_PHASE.DEATH_LOOP)
			GameLogic.GameOver(true);
    }

    protected override void StartDeath(bool burn)
	{
		// The burn flag is ignored, so the normal death animation is always requested.
		base.StartDeath(false);
		Enemies.StartWin();
	}
}
