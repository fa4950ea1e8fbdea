using UnityEngine;
using TorreNor;

// Burning ground where a pepper lands: burns the enemies in its area over time
public class Fire : MonoBehaviour
{
	public float radius = 1.2f;
	public float damage = 1.5f;
	public float lifeTime = 3f;
	public float period = 0.25f;

	private float _time;
	private float _tick;

	public void Start ()
	{
		// Napalm (pepper rank 2) burns harder and longer
		if (Upgrade.GetValue(UPGRADE_ENTITY.PEPPER) >= 2) {
			damage *= 2f;
			lifeTime *= 1.5f;
		}
		_time = lifeTime;
	}

	public void Update ()
	{
		if (GameLogic.isPause) return;
		_time -= Time.deltaTime;
		_tick -= Time.deltaTime;
		if (_tick <= 0) {
			_tick += period;
			Circle area = new Circle(transform.position, radius * CONST.CELL_RADIUS);
			foreach (BaseEnemy enemy in BaseEnemy.all.ToArray())
				if (enemy.health > 0 && enemy.IsCollision(area).isExist) enemy.ApplyDamage(damage * period, true);
		}
		if (_time <= 0) Destroy(gameObject);
	}
}
