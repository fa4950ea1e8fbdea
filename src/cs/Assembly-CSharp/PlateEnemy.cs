/*
 * PlateEnemy is a thrown obstacle. Prepare reserves a random free node in column 4 or 5, and Throw
 * arcs the plate onto that cell over one second. While it stays, it collides, can be eaten and
 * blocks pumpkins near that node. Landing shakes the camera and adds an effect, and four standing
 * plates unlock an achievement. Destruction releases the reserved node and unregisters the plate
 * from the static list and depth sorting.
 */
using System.Collections;
using UnityEngine;

public class PlateEnemy : BaseEnemy
{
	/// <summary>
	/// Throw duration, compared against _time.
	/// </summary>
	private const float TIME = 1f;
	public Node node;
	private int _y;
	protected PLATE_PHASE _phase = PLATE_PHASE.NO;
	private Vector3 _startThrowPosition = Vector3.zero;
	private Vector3 _endThrowPosition = Vector3.zero;
	private float _startAngle;
	/// <summary>
	/// Final pitch of the throw; Throw adds ±10 of jitter.
	/// </summary>
	private float _endAngle = -90f;

	/// <summary>
	/// Registry of live plates, filled in Awake and emptied in OnDestroy; landing counts standing
	/// plates from it.
	/// </summary>
	public static ArrayList all = new ArrayList();
	public static void Add(PlateEnemy enemy) { all.Add(enemy); }
	public static void Remove(PlateEnemy enemy) { all.Remove(enemy); }

	public override void Awake()
	{
		base.Awake();
		Add(this);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		Remove(this);
		EnemyDepthSort.RemoveItem(this);	//remove from depth sort

		// Releases the reservation made by Prepare so another placement can use the node.
		if (node != null) 
		{
			node.isBusy = false;
			node = null;
		}
	}

	public override void Init()
	{
		base.Init();
		_healthMax = _health = 11f;
	}

	public override int GetY()
	{
		return _y;
	}

	public bool Prepare()
	{
		ArrayList nodes = new ArrayList();
		foreach (Node nd in Node.all) {
			// Only unreserved nodes in columns 4 and 5 are candidates; with none, false is
			// returned and nothing is reserved.
			if (nd.x == 4 || nd.x == 5) {
				if (!nd.isBusy) nodes.Add(nd);
			}
		}
		if (nodes.Count == 0) return false;

		var index = (int)(Random.value * nodes.Count);
		node = (Node)nodes[index];
		node.isBusy = true;

		return true;
	}

	public void Throw(int y)
	{
		_phase = PLATE_PHASE.THROW;
		_time = 0f;
		_startThrowPosition = transform.position;
		_startAngle = transform.localRotation.eulerAngles.x;
		_endAngle += (Random.value * 2f - 1f) * 10f;
		_endThrowPosition = PathClass.NodeToCellBottom(node);
		// Row for GetY comes from the reserved node, so Prepare must succeed before Throw.
		_y = node.y;

		EnemyDepthSort.AddItem(this);	//add to depth sort
	}

	public override TorreNor.Box _GetCollider()
	{
		// Outside STAY the box has zero size at the plate position.
		return _phase == PLATE_PHASE.STAY ? new TorreNor.Box(new Vector2(transform.position.x - 0.35f * CONST.CELL_RADIUS, transform.position.y),
						new Vector2(transform.position.x + 0.35f * CONST.CELL_RADIUS, transform.position.y + 1.25f * CONST.CELL_RADIUS))
						: new TorreNor.Box(new Vector2(transform.position.x, transform.position.y),
						new Vector2(transform.position.x, transform.position.y));
	}

	public override bool CanCollide()
	{
		return _phase == PLATE_PHASE.STAY;
	}

	protected override void PhaseUpdate()
	{
		if (_phase == PLATE_PHASE.THROW) 
		{
			// a is throw progress from 0 to 1.
			float a = Mathf.Clamp(_time / TIME, 0f, 1f);
			Vector3 pos = a * _endThrowPosition + (1f - a) * _startThrowPosition;

			// Arc height is a(1 - a)·10 cell heights. For example, at a = 0.5 it is 0.25 × 10 =
			// 2.5 cells, and it is zero at both ends.
			pos += (1f - a) * a * Vector3.up * CONST.CELL_SIZE.y * 10f;
			// Keeps the current depth instead of blending z between the endpoints.
			pos.z = transform.position.z;

			transform.position = pos;

			Vector3 rotation = new Vector3(a * _endAngle + (1f - a) * _startAngle, 90f, 270f);
			transform.localRotation = Quaternion.Euler(rotation);
			if (_time >= TIME)
			{
				_phase = PLATE_PHASE.STAY;
				CameraDebug.Shake();

				var effect = (GameObject)Instantiate(Prefabs.fertelizerEffect[6]);
				effect.transform.parent = transform;
				effect.transform.position = transform.position;

				var count = 0;
				foreach (PlateEnemy enemy in all)
				{
					// The count includes this plate, which has just switched to STAY.
					if (enemy._phase == PLATE_PHASE.STAY) count ++;
				}

				if (count >= 4) 
                    APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.CEMETERY);
			}
		}
	}

	protected override void StartDeath(bool burn)
	{
		// Depends on phase enum order: a plate never thrown gets no effect before it is destroyed.
		if (_phase > PLATE_PHASE.NO)
		{
			var effect = (GameObject)Instantiate(Prefabs.fertelizerEffect[5]);
			effect.transform.parent = transform.parent;
			effect.transform.position = transform.position + Vector3.up * 0.6f * CONST.CELL_RADIUS;
		}
		Destroy(gameObject);
	}

	protected override void ChangeState()
	{
		var filter = GetComponent<MeshFilter>();
		var mesh = filter.mesh;
		var uv = mesh.uv;
		// Shifts every UV a quarter of the texture width to the right, to show the next state
		// frame.
		for (var i = 0; i < uv.Length; i++) uv[i] += Vector2.right * 0.25f;
		mesh.uv = uv;
		filter.mesh = mesh;

		// Base state change runs only when the skinned mesh reference is set.
		if (smr != null) base.ChangeState();
	}

	public override bool PumpkinCollide(Node node)
	{
		// True only while standing, when the reserved node is within one column and one row of the
		// given node.
		return _phase != PLATE_PHASE.STAY ? false : (this.node.x <= node.x + 1 && this.node.x >= node.x - 1 && this.node.y <= node.y + 1 && this.node.y >= node.y - 1);
	}

	public override bool CanEat()
	{
		return base.CanEat() && _phase == PLATE_PHASE.STAY;
	}
}
