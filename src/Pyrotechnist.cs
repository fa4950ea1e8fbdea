/*
 * The Pyrotechnist is a jumping enemy carrying a rocket. A countdown fuse on the carried rocket
 * pulses and sparks, then re-arms. Its special places the rocket on a free node one column ahead,
 * after which the carried bones are hidden. An outside call to StartSpecialDeath leads to an
 * explosion on the next phase change. That explosion can unlock an achievement if it hits
 * anything.
 */
using UnityEngine;

public class Pyrotechnist : JumpEnemy
{
	public PyrotechnistRocket rocket;
	public Transform[] itemBones;
	public ParticleEmitter wick;
	public ParticleEmitter fire;

	private bool _isItem = true;
	/// <summary>
	/// Fuse countdown: positive means waiting, 0 to -2.5 means burning, and at -2.5 or below it
	/// re-arms.
	/// </summary>
	private float _wickTime;

	public Renderer rocketRenderer;

	public AudioClip[] spec_sounds;

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 11f;

		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];

		// The first fuse delay is 5 to 20.
		_wickTime = Random.value * 15f + 5f;
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_isItem)
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.5f * CONST.CELL_RADIUS));
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.3f * CONST.CELL_RADIUS));
	}

	protected override void StartEscape()
	{
		_phase = JUMP_ENEMY_PHASE.ESCAPE_START;
		PlayAnim((int)JumpEnemy.ANIM.JUMP_START, _time);
	}

	protected override bool StartSpecial()
	{
		if (_isItem && _wickTime > 0)
		{
			Node node = null;
			foreach (Node nd in Node.all)
			{
				// Looks for an unreserved node on the same row, one column to the right of the
				// node being walked to.
				if (nd.y == _nextNode.y && nd.x - 1 == _nextNode.x && !nd.isBusy)
				{
					node = nd;
					break;
				}
			}

			// Chance is 1 / (x - 3): column 4 always, column 5 gives 0.5, and column 8 gives 0.2.
			// It only applies while the fuse has not burned down.
			if (node != null && _nextNode.x <= 8 && _nextNode.x >= 4 && Random.value < 1f / ((_nextNode.x) - 3f))
			{
				rocket.node = node;
				// Reserves the node so other placements skip it; the rocket holds the reference.
				node.isBusy = true;

				_isItem = false;

				_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
				PlayAnim((int)ANIM.SPECIAL_1, _time);
				PlaySound(spec_sounds[2]);
				return true;
			}
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		base.StartSpecialEnd();

		if (rocket != null)
		{
			rocket.transform.parent = transform.parent;
			rocket.renderer.enabled = true;
			rocket.Stay(_nextNode.y);
		}
	}

	public void MustFire()
	{
		// Only cuts a pending countdown to 1.5; a fuse already burning is left alone.
		if (_wickTime > 0) _wickTime = 1.5f;
	}

	public override void LateUpdate()
	{
		// Continuous emission is turned off every frame, so sparks only come from the single Emit
		// calls below.
		wick.emit = false;

		base.LateUpdate();

		if (_phase != JUMP_ENEMY_PHASE.SPECIAL_START)
		{
			if (!_isItem)
			{
				// Zero scale hides the carried rocket bones after it has been placed.
				foreach (Transform t in itemBones) { t.localScale = Vector3.zero; }
			}
			else
			{
				if (!GameLogic.isPause)
				{
				if (_phase <= JUMP_ENEMY_PHASE.ATTACK_START)
				{
					// old records whether the fuse was still counting, so the sound plays once on
					// the frame it crosses zero.
					var old = _wickTime > 0f;
					_wickTime -= Time.deltaTime;
					if (_wickTime <= -2.5f)
					{
						_wickTime = Random.value * 15f + 5f;
					}
					else if (_wickTime <= 0f)
					{
						if (old) PlaySound(spec_sounds[0]);
						// k runs from 0 to 1 over the 2.5 burn window, and k(1 - k)·2 peaks at 0.5
						// halfway. For example, at _wickTime -1.25, k = 0.5 gives 0.5.
						float k = -_wickTime / 2.5f;
						k = k * (1f - k) * 2f;
						itemBones[0].localScale *= 1f + k;
						// The rocket tints from gray towards red as k rises, but only while the
						// enemy is alive.
						if (_health > 0) rocketRenderer.material.color = Color.red * k + (1f - k) * Color.gray;
						if (Random.value < 0.05f)
						{
							wick.Emit(1);
						}
					}
				}
				}
			}
		}
	}

	public bool WickEnabled()
	{
		// True only while the fuse is burning, the phase is at or before ATTACK_START, and the
		// enemy is not burning.
		return _wickTime < 0f && _phase <= JUMP_ENEMY_PHASE.ATTACK_START && _burnTime <= 0f;
	}

	public void StartSpecialDeath()
	{
		// Resetting _time restarts the phase clock, so the death clip plays from its start.
		_time = 0f;
		_phase = JUMP_ENEMY_PHASE.DEATH_SPECIAL;
		PlayAnim((int)ANIM.DEATH_SPECIAL, 0f);

		fire.emit = true;
		SetDefaultEffect();
		UnsetPoisonEffect();

		PlaySound(spec_sounds[1]);
	}

	protected override void NextPhase(bool blend)
	{
		base.NextPhase(blend);

		switch (_phase)
		{
			// Reached when the next phase change occurs after StartSpecialDeath. The blast is
			// centred on the first item bone, and any nonzero count returned by Boom.Show unlocks
			// the achievement.
			case JUMP_ENEMY_PHASE.DEATH_SPECIAL:
				Destroy(gameObject);

				var countExp = Boom.Show(itemBones[0].position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
				if (countExp > 0) APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.WICK);
				break;

		}
	}
}
