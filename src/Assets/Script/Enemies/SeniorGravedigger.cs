/*
 * Jumping enemy that carries a plate. While _isItem is set, it plays the carrying versions of its
 * clips, the plate soaks up ordinary damage and the collider is wider. The plate is lost in one of
 * two ways. If its health reaches zero, the clips switch in place without restarting. Otherwise
 * the special move near columns 8 to 6 throws it along the current row.
 */
using TorreNor;
using UnityEngine;

public class SeniorGravedigger : JumpEnemy
{
	public PlateEnemy plate;
	private bool _isItem = true;

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 10;

		// The jump clip lasts 2.5 seconds divided by the difficulty's speed multiplier, varied
		// randomly by up to 15 percent; the clip speed is then set so it plays in exactly that
		// time. With a multiplier of 1 and no variation: 1 / 0.4 / 1 = 2.5.
		animLength[2] = (1 + (Random.value * 2 - 1) * 0.15f) / 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[JumpEnemy._animName[2]].speed = anim[JumpEnemy._animName[2]].length / animLength[2];
		// Same timing for clip 6, which PlayAnim plays instead of clip 2 while the plate is
		// carried.
		animLength[6] = (1 + (Random.value * 2 - 1) * 0.15f) / 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[JumpEnemy._animName[6]].speed = anim[JumpEnemy._animName[6]].length / animLength[6];
	}

	public override Box _GetCollider()
	{
		if (_isItem)
		{
			// While carrying the plate, the box reaches 0.6 cell radius left, 0.4 right and 1.6
			// up.
			return new Box( new Vector2(transform.position.x - 0.6f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.6f * CONST.CELL_RADIUS));
		}

		if (!_isItem && _phase == JUMP_ENEMY_PHASE.JUMP)
		{
			// Mid-jump without the plate, the box starts 0.3 cell radius above the feet.
			return new Box( new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y + 0.3f * CONST.CELL_RADIUS),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.6f * CONST.CELL_RADIUS));
		}

		return new Box( new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
						new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.3f * CONST.CELL_RADIUS));
	}

	protected override float PlayAnim(int anim, float time, bool blend = true)
	{
		if (_isItem)
		{
			// Carrying maps clips 2-5 to 6-9, 12-13 to 14-15 and 16-17 to 18-19; ApplyDamage
			// reverses this mapping when the plate breaks.
			if (anim >= 2 && anim <= 5) anim += 4;
			else if (anim >= 12 && anim <= 13) anim += 2;
			else if (anim >= 16 && anim <= 17) anim += 2;
		}

		return base.PlayAnim(anim, time, blend);
	}

	protected override void StartEscape()
	{
		_phase = JUMP_ENEMY_PHASE.ESCAPE_START;
		PlayAnim((int)ANIM.JUMP_START, _time);
	}

	protected override bool StartSpecial()
	{
		// The chance rises as the next column nears: 45 percent at 8, 75 at 7 and certain at 6.
		// plate.Prepare is called only after those checks pass.
		if (_isItem && ((_nextNode.x == 8 && Random.value < 0.45f) || (_nextNode.x == 7 && Random.value < 0.75f) || _nextNode.x == 6) && plate.Prepare())
		{
			// Cleared at once, so PlayAnim below picks the plain clip and the plate stops
			// absorbing damage.
			_isItem = false;

			_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
			PlayAnim((int)ANIM.SPECIAL_1, _time);
			return true;
		}

		return false;
	}

	protected override void StartSpecialEnd()
	{
		base.StartSpecialEnd();
		// Moving the plate under the gravedigger's parent detaches it, so it can fly on its own
		// along row _nextNode.y.
		plate.transform.parent = transform.parent;
		plate.renderer.enabled = true;
		plate.Throw(_nextNode.y);
	}

	public override void ApplyDamage(float value, bool burn)
	{
		// The body takes the hit directly once the plate is gone, during the special or attack
		// wind-up, or when a hit is above 1000.
		if (!_isItem || _phase == JUMP_ENEMY_PHASE.SPECIAL_START || _phase == JUMP_ENEMY_PHASE.ATTACK_START || value > 1000)
		{
			base.ApplyDamage(value, burn);
			return;
		}

		plate.ApplyDamage(value, burn);
		if (plate.health <= 0)
		{
			_isItem = false;

			// Keeps the fraction of the clip already played so the swap carries on from the same
			// point. Example: 0.3 s into a 1.2 s clip is 0.25, so playback resumes a quarter of
			// the way into the plain clip.
			float t = _time / animLength[_currentAnim];

			if (_currentAnim >= 6 && _currentAnim <= 9) _currentAnim -= 4;
			else if (_currentAnim >= 14 && _currentAnim <= 15) _currentAnim -= 2;
			else if (_currentAnim >= 18 && _currentAnim <= 19) _currentAnim -= 2;

			_time = t * animLength[_currentAnim];
			PlayAnim(_currentAnim, _time, false);

			GameObject effect = (GameObject)Instantiate(Prefabs.fertelizerEffect[5]);
			effect.transform.parent = transform.parent;
			// The effect appears 0.3 cell radius left of the feet and one cell radius above them,
			// with z lowered by 1.
			effect.transform.position = transform.position + new Vector3(-0.3f * CONST.CELL_RADIUS, CONST.CELL_RADIUS, -1);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		// The achievement is granted only if the gravedigger is both frozen and eating when it is
		// destroyed.
		if (_freezeTime > 0 && _isEating)
		{
			APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.ICE_GRAVE);
		}
	}
}
