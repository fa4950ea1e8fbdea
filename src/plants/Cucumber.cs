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
		Vector3 _angle = this.head_.localRotation.eulerAngles;

		Vector2 _aim = (this._aimPosition - (Vector2)this.mouth.transform.position);
		Vector2 _normal = _aim.normalized;

		Single _angle1 = -Mathf.Atan2(_normal.y, _normal.x) * Mathf.Rad2Deg * 0.85f;

		if (this._phase == PLANT_PHASE.AIM_START && this.param.phaseLength[1] > 0) {
			Single _TIME = this._time / this.param.phaseLength[1];
			_angle.y += _TIME * _angle1;
		} else if (this._phase >= PLANT_PHASE.ATTACK_START && this._phase <= PLANT_PHASE.ATTACKING) {
			_angle.y += _angle1;
		} else if (this._phase == PLANT_PHASE.ATTACK_END && this.param.phaseLength[5] > 0) {
			Single _TIME = this._time / this.param.phaseLength[5];
			_angle.y += (1.0f - _TIME) * _angle1;
		}

		this.head_.localRotation = Quaternion.Euler(_angle);
	}
	
	Vector3 GetVelocity() {
		Vector2 _dist = this._aimPosition - (Vector2)this.mouth.transform.position;

		float _time1 = Mathf.Sqrt((Mathf.Sqrt(3.0f) * 0.5f) * -CONST.GRAVITY.y * _dist.x);

		Vector3 _velocity = new Vector3(_time1, Mathf.Sqrt(-CONST.GRAVITY.y * Mathf.Sqrt(1.0f / 12.0f)) * (Mathf.Sqrt(_dist.x) + Mathf.Sqrt(3.0f) * _dist.y / Mathf.Sqrt(_dist.x)), 0.0f);
		return _velocity;
	}
	
	public override BaseAmmo MakeShot() {
		BaseAmmo _ammo = base.MakeShot();

		Vector3 _point =  (this._aimPosition - (Vector2)this.mouth.transform.position).normalized * 20;

		_ammo.Throw(_point);
		return _ammo;
	}
	
	public override void ShowAim() {
		if (this._phase != PLANT_PHASE.AIM_LOOP) return;
		
		Prefabs.mat.SetPass(0);
		
		Vector3 direction = (this._aimPosition - (Vector2)this.mouth.transform.position).normalized;
		
		Single ProgressTime = 0;
		
		Single _W = 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;

		GL.Begin(GL.QUADS);
		GL.Color(Color.white);
		while (true) {
			ProgressTime += 0.45f;
			Vector3 point = PathClass.CalculatePositionLine(this.mouth.transform.position, direction, ProgressTime);
			if (point.x > PathClass.XToCellCenterX(12.0f) || point.y < PathClass.YToCellCenterY(8.0f) || point.y > PathClass.YToCellCenterY(-1.0f)) break;
			GL.TexCoord(new Vector3(0, 0, 0));
			GL.Vertex3(point.x - _W, point.y - _W, 0);
			GL.TexCoord(new Vector3(0, 1, 0));
			GL.Vertex3(point.x - _W, point.y + _W, 0);
			GL.TexCoord(new Vector3(1, 1, 0));
			GL.Vertex3(point.x + _W, point.y + _W, 0);
			GL.TexCoord(new Vector3(1, 0, 0));
			GL.Vertex3(point.x + _W, point.y - _W, 0);
		}
		GL.End();
	}
	
	protected override void NextPhase(Boolean blend)
	{
		base.NextPhase(blend && this._phase != PLANT_PHASE.AIM_LOOP);
	}
}
