/*
 * A jumping enemy with 7 health that can attack only when its next node is Node.endNodes[2]; its
 * death shows a Boom of 1.3 cell radii and destroys it at once.
 */
using UnityEngine;

public class CarrotBombNew : JumpEnemy {
	public override void Init() {
		base.Init();
		
		_healthMax = _health = 7f;
		
		// Duration is 1/1.5 s ±15%, about 0.57 to 0.77 s. The speed below fits the clip to it, so
		// a 1 s clip at 0.667 s plays at speed 1.5.
		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;
		
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
				
		_back = true;
	}
	
	public override TorreNor.Box _GetCollider() {
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f*CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.2f*CONST.CELL_RADIUS, transform.position.y + 1.2f*CONST.CELL_RADIUS));
	}
	
	protected override bool CanAttack() {
		return _nextNode == Node.endNodes[2];
	}

	protected override void StartDeath(bool burn) {
		Boom.Show(transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
		Destroy(gameObject);
	}
	
	protected override void ChangeState() {
		if (smr == null)
			return;
		
		Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++)
			uv[i] += new Vector2(0.497f, -0.069f);
		mesh.uv = uv;
		
		smr.sharedMesh = mesh;
	}
	
	public override bool CanEat() {
		return false;
	}

	public override bool PumpkinCollide(Node node) {
		return false;
	}
}
