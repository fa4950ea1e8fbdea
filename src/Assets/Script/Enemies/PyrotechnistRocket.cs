/*
 * Enemy that stands on a node and pulses sideways for 6 seconds after Stay. It then flies for 2
 * seconds along an arc to one of two Fertilizer targets, or off the field, and on arrival explodes
 * and damages the target. _phase goes from NO to STAY to FLY. Collisions, pumpkin hits and eating
 * count only in STAY. The occupied node is freed when the flight starts or when the object is
 * destroyed.
 */
using TorreNor;
using UnityEngine;
using System.Collections;

public class PyrotechnistRocket : BaseEnemy
{
	public Node node;
	private int _y;
	protected ROCKET_PHASE _phase = ROCKET_PHASE.NO;
	private Vector3 _startScale = Vector3.zero;
	private Vector3 _startFlyPosition;
	/// <summary>
	/// Target index: 2 means none, and only values below 2 trigger the explosion and the damage at
	/// the end of the flight.
	/// </summary>
	private byte _target = 2;
	private Vector3 _endFlyPosition;
	public ParticleSystem stars;
	public ParticleEmitter fire;
	public AudioClip sound;

	public static ArrayList all = new ArrayList();
	public static void Add(PlateEnemy enemy) { all.Add(enemy); }
	public static void Remove(PlateEnemy enemy) { all.Remove(enemy); }

	public override void Awake()
	{
		base.Awake();
		BaseEnemy.Add(this);
		stars.Stop();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		BaseEnemy.Remove(this);
		EnemyDepthSort.RemoveItem(this);

		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}
	}

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 5;
	}

	public override int GetY() { return _y; }

	public void Stay(int y)
	{
		// Resets the phase clock and records the current scale as the base for the pulse in
		// PhaseUpdate.
		_time = 0;
		_phase = ROCKET_PHASE.STAY;
		_startScale = transform.localScale;
		_y = y;

		EnemyDepthSort.AddItem(this);

		stars.Play();
	}

	protected override void PhaseUpdate()
	{
		if (_phase == ROCKET_PHASE.STAY)
		{
			if (_time >= 6)
			{
				Fly();
			}
			else
			{
				Vector3 scale = _startScale;
				// The width factor starts at 1.0 at time 0 and swings up to 1.4 and back,
				// completing 4.5 cosine cycles over the 6 seconds.
				scale.x *= 1.2f - 0.2f * Mathf.Cos(_time / 6 * Mathf.PI * 9);
				transform.localScale = scale;
			}
		}
		else if (_phase == ROCKET_PHASE.FLY)
		{
			if (_time >= 2)
			{
				// Unity defers Destroy to the end of the frame, so the explosion and damage below
				// still run.
				Destroy(gameObject);

				if (_target < 2)
				{
					// Target 0 explodes at cell (2, 4) and target 1 at cell (2, 6).
					Boom.Show(PathClass.XYToCellCenter(2, 4 + 2 * _target), 2 * CONST.CELL_RADIUS, 5.1f, false, 0, false);
					Fertilizer.MakeDamage(_target);
				}
			}
			else
			{
				float k = Mathf.Clamp(_time / 2, 0, 1);
				// Cubing makes the flight start slowly and speed up: halfway through the time, k
				// is 0.125.
				k = k * k * k;
				Vector3 pos = k * _endFlyPosition + (1 - k) * _startFlyPosition;
				// The arc lift (1-k)k is zero at both ends and peaks at 0.25 when k is 0.5, which
				// is 3.75 cell heights above the straight path.
				pos += (1 - k) * k * Vector3.up * CONST.CELL_SIZE.y * 15;
				pos.z = transform.position.z;
				transform.position = pos;
                // Pitch turns from 350 degrees at launch to 180 on arrival.
                Vector3 rot = new Vector3(k * 180 + (1 - k) * 350, 90, 270);
				transform.localRotation = Quaternion.Euler(rot);
			}
		}
	}

	private void Fly()
	{
		_time = 0;
		_phase = ROCKET_PHASE.FLY;

		_startFlyPosition = transform.position;
		// With both targets attackable, a coin flip picks target 0; with only 0 attackable, 0 is
		// always taken. With neither, the rocket heads to cell (5, -2) and _target stays 2, so no
		// damage follows.
		if (Fertilizer.CanAttack(0) && (Random.value > 0.5f || !Fertilizer.CanAttack(1)))
		{
			_target = 0;
			_endFlyPosition = PathClass.XYToCellCenter(2, 3);
		}
		else if (Fertilizer.CanAttack(1))
		{
			_target = 1;
			_endFlyPosition = PathClass.XYToCellCenter(2, 5);
		}
		else
		{
			_endFlyPosition = PathClass.XYToCellCenter(5, -2);
		}

		// Freed at launch so another enemy can take the node while this rocket is still in the
		// air.
		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}

		stars.Stop();
		fire.emit = true;
		PlaySound(sound);
	}

	public override bool CanCollide() { return _phase == ROCKET_PHASE.STAY; }
	public override Box _GetCollider()
	{
		if (_phase == ROCKET_PHASE.STAY)
		{
			// The standing hit box is half a cell radius wide, centred on x, and reaches 1.25 cell
			// radii up from the base.
			return new Box( new Vector2(transform.position.x - 0.25f * CONST.CELL_RADIUS, transform.position.y),
							new Vector2(transform.position.x + 0.25f * CONST.CELL_RADIUS, transform.position.y + 1.25f * CONST.CELL_RADIUS));
		}
		else
		{
			// In flight the box shrinks to a single point at the rocket's position.
			return new Box( new Vector2(transform.position.x, transform.position.y),
			                new Vector2(transform.position.x, transform.position.y));
		}
	}

	protected override void StartDeath(bool burn)
	{
		Destroy(gameObject);

		// The achievement is granted only when Boom.Show returns a positive count.
		int count = Boom.Show(transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
		if (count > 0)
		{
			APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.FIREWORK);
		}
	}

	public override bool PumpkinCollide(Node node)
	{
		if (_phase == ROCKET_PHASE.STAY)
		{
			// True when the rocket's own node lies within one step of the given node on both axes,
			// a 3x3 block around it.
			return this.node.x <= node.x + 1 &&
				   this.node.x >= node.x - 1 &&
				   this.node.y <= node.y + 1 &&
				   this.node.y >= node.y - 1;
		}

		return false;
	}

	public override bool CanEat() { return base.CanEat() && _phase == ROCKET_PHASE.STAY; }
}
