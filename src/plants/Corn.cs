/*
 * Corn plant that fires straight shots at speed 10 toward the aim point and turns its head to
 * follow it. Every fourth shot can be a super shot when the upgrade value is above 1. At the end
 * of each reload, texture coordinates on a cloned head mesh are shifted, so the head's look
 * changes before that shot and changes back after it.
 */
using UnityEngine;
using System;

public class Corn : BasePlant
{
	protected Int32 _ammoNumber = 0;
	
	public override void Init()
	{
		this.param = new PlantParameter(0, 7, 1, 0.0f, 0.3f);
		base.Init();
		// Doubled after base.Init, so the change applies to whatever value base.Init leaves there.
		this.param.phaseLength[2] *= 2;
	}
	
	protected override void RotateHead() {
		Vector3 angle = this.head_.localRotation.eulerAngles;

		Vector2 toAim = (this._aimPosition - (Vector2)this.mouth.transform.position);
		Vector2 direction = toAim.normalized;

		// The result lies between 255° and 615°. Aiming straight right gives 435°, the same as
		// 75°.
		Single targetRot = -Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 75.0f + 360.0f;

		// Zero-length phases are skipped to avoid dividing by zero. AIM_START blends from the
		// current angle by t = _time / phaseLength[1].
		if (this._phase == PLANT_PHASE.AIM_START && this.param.phaseLength[1] > 0) {
			Single t = this._time / this.param.phaseLength[1];
			angle.y = t * targetRot + (1.0f - t) * angle.y;
		} else if (this._phase >= PLANT_PHASE.ATTACK_START && this._phase <= PLANT_PHASE.ATTACKING) {
			angle.y = targetRot;
		} else if (this._phase == PLANT_PHASE.ATTACK_END && this.param.phaseLength[5] > 0) {
			Single t = this._time / this.param.phaseLength[5];
			angle.y = (1.0f - t) * targetRot + t * angle.y;
		}

		this.head_.localRotation = Quaternion.Euler(angle);
	}
	
	public override BaseAmmo MakeShot() {
		CornAmmo bullet = (CornAmmo)base.MakeShot();
		
		// Counts 1 to 4, and NextPhase resets it after the fourth, so only the fourth shot in each
		// cycle can be super.
		if (++this._ammoNumber >= 4) {
			bullet.isSuper = this._upgradeValue > 1;
		}
		
		Vector3 velocity =  (this._aimPosition - (Vector2)this.mouth.transform.position).normalized * 10;
		bullet.Throw(velocity);
		return bullet;
	}
	
	public override void ShowAim() {
		if (this._phase != PLANT_PHASE.AIM_LOOP) return;
		
		Prefabs.mat.SetPass(0);
		
		Vector3 direction = (this._aimPosition - (Vector2)this.mouth.transform.position).normalized;
		
		Single timeFly = 0;
		Single size = 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;

		GL.Begin(GL.QUADS);
		GL.Color(Color.white);
		while (true) {
			timeFly += 0.45f;
			Vector3 point = PathClass.CalculatePositionLine(this.mouth.transform.position, direction, timeFly);
			// Places a dot every 0.45 along the line until the line leaves x ≤ 5 and -4 ≤ y ≤ 4.
			if (point.x > 5 || point.y < -4 || point.y > 4) break;
			GL.TexCoord(new Vector3(0, 0, 0));
			GL.Vertex3(point.x - size, point.y - size, 0);
			GL.TexCoord(new Vector3(0, 1, 0));
			GL.Vertex3(point.x - size, point.y + size, 0);
			GL.TexCoord(new Vector3(1, 1, 0));
			GL.Vertex3(point.x + size, point.y + size, 0);
			GL.TexCoord(new Vector3(1, 0, 0));
			GL.Vertex3(point.x + size, point.y - size, 0);
		}
		GL.End();
	}
	
	private Boolean _isSuper = false;
	public SkinnedMeshRenderer head;
	private Mesh _mesh;
	
	protected override void NextPhase(Boolean blend)
	{
		base.NextPhase(blend);
		if (this._phase == PLANT_PHASE.RELOAD_END) {
			// переход в состояние перезарядки закончен, меняем текстуру, если кукуруза в ударе
			if (this._ammoNumber >= 4) this._ammoNumber = 0;
			
			// Cloned once, so UV edits change this plant's copy and not the shared mesh asset.
			if (this._mesh == null) this._mesh = (Mesh)GameObject.Instantiate(this.head.sharedMesh);
			
			if (this._upgradeValue > 1) {
				// After the super shot, with the counter already reset to 0 above, the shifted UVs
				// are moved back.
				if (this._isSuper) {
					Vector2[] uvs = this._mesh.uv;
					for (Int32 uvIndex = 55; uvIndex < 61; uvIndex++) {
						uvs[uvIndex] = uvs[uvIndex] - new Vector2(0.044f, -0.83f);
					}
					this._mesh.uv = uvs;
					this._isSuper = false;
					this.head.sharedMesh = this._mesh;
				}
				
				// After the third shot the counter is 3, so the next shot is the fourth. UVs 55 to
				// 60 are shifted to the other texture area.
				if (this._ammoNumber + 1 >= 4 && this._isSuper == false) {
					Vector2[] uvs = this._mesh.uv;
					for (Int32 uvIndex = 55; uvIndex < 61; uvIndex++) {
						uvs[uvIndex] = uvs[uvIndex] + new Vector2(0.044f, -0.83f);
					}
					this._mesh.uv = uvs;
					this._isSuper = true;
					this.head.sharedMesh = this._mesh;
				}
			}
		}
	}
	
	public override void StartReload()
	{
		// Forces the reload phase and advances it through the overridden NextPhase without
		// blending.
		this._phase = PLANT_PHASE.RELOAD_START;
		this.NextPhase(false);
	}
}
