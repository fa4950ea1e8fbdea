/*
 * A boss projectile: Shot fixes its start at z = -7 and picks a target slot, and PhaseUpdate flies
 * it along an arc to that slot's cell in 0.4 s, then damages it through Fertilizer.MakeDamage.
 */
using UnityEngine;

public class KingBullet : BaseEnemy {
	Vector3 _startPosition = Vector3.zero;
	int _target = -1;
	
	
	public void Shot() {
		_startPosition = transform.position;
		_startPosition.z = -7f;
		transform.position = _startPosition;
		_time = 0f;
		
		// If only slot 0 is attackable the target is 0, and if only slot 1 it is 1; both or
		// neither fall through to a random pick.
		if (Fertilizer.CanAttack(0)) {
			if (!Fertilizer.CanAttack(1))
			if (Fertilizer.CanAttack(0))
				_target = 0;
		} else
		if (Fertilizer.CanAttack(1))
			_target = 1;
			
		if (_target < 0)
			_target = (Random.value < 0.5f) ? 0 : 1;
	}
	
	protected override void PhaseUpdate() {
		float a = _time / 0.4f;

		transform.position = (1f - a) * _startPosition + a * PathClass.XYToCellBottom(2f, 4 + 2 * _target);
		transform.position += Vector3.up * (1f - a) * a * CONST.CELL_SIZE.y * (1 + 2 * _target);
			
		transform.Rotate(Vector3.up * Time.deltaTime * 1000f);
		
		if (a >= 1f) {
			Destroy(gameObject);

			if (_target >= 0) {
				Fertilizer.MakeDamage((byte)_target);
				Boom.Show(transform.position, 2f * CONST.CELL_RADIUS, 5.1f, false, 0, false);
			}
		}
	}

	public override TorreNor.Box _GetCollider() {
		return new TorreNor.Box(new Vector2(transform.position.x, transform.position.y), new Vector2(transform.position.x, transform.position.y));
	}
}
