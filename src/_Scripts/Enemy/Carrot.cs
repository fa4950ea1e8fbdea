/*
 * A jumping enemy with 7 health whose CanAttack, CanEat and PumpkinCollide all return false. It
 * ignores hits of 5000 or more and calls Enemies.KillCarrot before the base death.
 */
using UnityEngine;

public class Carrot : JumpEnemy {
	public override void Init() {
		base.Init();

		_healthMax = _health = 7f;

		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;

		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
	}

	public override TorreNor.Box _GetCollider() {
		return new TorreNor.Box(new Vector2(transform.position.x - 0.2f*CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f*CONST.CELL_RADIUS, transform.position.y + 1.2f*CONST.CELL_RADIUS));
	}

	protected override bool CanAttack() {
		return false;
	}

	protected override void StartDeath(bool burn) {
		Enemies.KillCarrot();

		base.StartDeath(burn);
	}
	
	protected override void ChangeState() {
		if (smr == null)
			return;
		
		// Cloning the shared mesh makes the UV shift change only this carrot, not every user of
		// the mesh asset.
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

	public override void ApplyDamage(float value, bool burn) {
		if (value < 5000f)
			base.ApplyDamage(value, burn);
	}
}
