/*
 * Cucumber plant that fires straight shots at speed 20 toward the aim point. It draws a dotted aim
 * line bounded by field cells and turns its head by an offset added to its current angle. Leaving
 * the aim loop never blends into the next animation phase.
 */
using UnityEngine;
using System;

public class Cucumber : BasePlant
{
	public override void Init()
	{
		this.param = new PlantParameter(0, 5, 2, 0.0f, 0.3f);
		base.Init();
	}
	
	protected override void RotateHead() {
		Vector3 angle = this.head_.localRotation.eulerAngles;

		Vector2 toAim = (this._aimPosition - (Vector2)this.mouth.transform.position);
		Vector2 direction = toAim.normalized;

		// The aim angle is scaled by 0.85 and added, not assigned: aiming 45° up adds -38.25°.
		Single targetRot = -Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg * 0.85f;

		// Zero-length phases are skipped, so the t ratio never divides by zero.
		if (this._phase == PLANT_PHASE.AIM_START && this.param.phaseLength[1] > 0) {
			Single t = this._time / this.param.phaseLength[1];
			angle.y += t * targetRot;
		} else if (this._phase >= PLANT_PHASE.ATTACK_START && this._phase <= PLANT_PHASE.ATTACKING) {
			angle.y += targetRot;
		} else if (this._phase == PLANT_PHASE.ATTACK_END && this.param.phaseLength[5] > 0) {
			Single t = this._time / this.param.phaseLength[5];
			angle.y += (1.0f - t) * targetRot;
		}

		this.head_.localRotation = Quaternion.Euler(angle);
	}
	
	Vector3 GetVelocity() {
		Vector2 toAim = this._aimPosition - (Vector2)this.mouth.transform.position;

		float velocityX = Mathf.Sqrt((Mathf.Sqrt(3.0f) * 0.5f) * -CONST.GRAVITY.y * toAim.x);

		Vector3 velocity = new Vector3(velocityX, Mathf.Sqrt(-CONST.GRAVITY.y * Mathf.Sqrt(1.0f / 12.0f)) * (Mathf.Sqrt(toAim.x) + Mathf.Sqrt(3.0f) * toAim.y / Mathf.Sqrt(toAim.x)), 0.0f);
		return velocity;
	}
	
	public override BaseAmmo MakeShot() {
		BaseAmmo bullet = base.MakeShot();

		// The direction is normalized, so the speed is 20 however far away the aim point is.
		Vector3 velocity =  (this._aimPosition - (Vector2)this.mouth.transform.position).normalized * 20;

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
			// Stops past the center of column 12 or outside rows -1 to 8.
			if (point.x > PathClass.XToCellCenterX(12.0f) || point.y < PathClass.YToCellCenterY(8.0f) || point.y > PathClass.YToCellCenterY(-1.0f)) break;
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
	
	protected override void NextPhase(Boolean blend)
	{
		// Blending is dropped only when leaving AIM_LOOP.
		base.NextPhase(blend && this._phase != PLANT_PHASE.AIM_LOOP);
	}
}
