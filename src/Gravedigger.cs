/*
 * The Gravedigger is a jumping enemy that starts out carrying a plate. While _isItem is set,
 * animation ids are shifted onto their carrying variants and the collider is taller. Its special
 * runs only while carrying, in columns 8, 7 or 6, and only if the plate can reserve a free node.
 * It then drops the item, and when the special ends the plate is detached and thrown at that node.
 * A burning death also clears the item.
 */
using UnityEngine;

public class Gravedigger : JumpEnemy
{

	public PlateEnemy plate;

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 8f;

		// Base length is 1 / 0.6 ≈ 1.67 with ±15% jitter, divided by the difficulty jump speed
		// multiplier.
		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.6f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];

		// The same timing is applied to clip 6, the carrying counterpart of clip 2 under the
		// offset in PlayAnim.
		animLength[6] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.6f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity+2];
		anim[_animName[6]].speed = anim[_animName[6]].length / animLength[6];
	}

	/// <summary>
	/// True while the plate is still carried; cleared by a successful special or a burning death.
	/// </summary>
	private bool _isItem = true;

	public override TorreNor.Box _GetCollider()
	{
		if (_isItem) {
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.8f * CONST.CELL_RADIUS));
		}
		if (!_isItem && _phase == JUMP_ENEMY_PHASE.JUMP) {
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y + 0.3f * CONST.CELL_RADIUS),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.6f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.3f * CONST.CELL_RADIUS));
	}

	protected override float PlayAnim(int anim, float time, bool blend)
	{
		if (_isItem){
			// While carrying, ids 2–5 map to 6–9, 12–13 map to 14–15 and 16–17 map to 18–19. For
			// example, a request for 3 plays 7.
			if (anim >= 2 && anim <= 5) {
				anim += 4;
			}
			else if (anim >= 12 && anim <= 13) {
				anim += 2;
			}
			else if (anim >= 16 && anim <= 17) {
				anim += 2;
			}

		}
		return base.PlayAnim(anim, time, blend);
	}

	protected override void StartEscape()
	{
		_phase = JUMP_ENEMY_PHASE.ESCAPE_START;
		PlayAnim((int)JumpEnemy.ANIM.JUMP_START, _time);
	}

	protected override bool StartSpecial()
	{
		if (_isItem) {
			// && binds tighter than ||, so column 8 triggers with 45% chance, column 7 with 75%,
			// and column 6 always.
			if (_nextNode.x == 8 && Random.value < 0.45f || _nextNode.x == 7 && Random.value < 0.75f || _nextNode.x == 6) {
				// Prepare reserves a free node in column 4 or 5; when none is free, the special is
				// not started.
				if (plate.Prepare()) {
					_isItem = false;

					_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
					PlayAnim((int)ANIM.SPECIAL_1, _time);
					return true;
				}
			}
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		base.StartSpecialEnd();
		// Reparenting to this enemy's parent lets the plate stay and fly on its own after the
		// enemy moves or dies.
		plate.transform.parent = transform.parent;
		plate.renderer.enabled = true;
		plate.Throw(_nextNode.y);
	}

	protected override void StartDeath(bool burn)
	{
		// A burning death shows the non-carrying death animations, because PlayAnim stops
		// remapping once _isItem is false.
		if (burn) _isItem = false;
		base.StartDeath(burn);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (_freezeTime > 0f && _isEating) APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.ICE_GRAVE);
	}
}
