using UnityEngine;
using System;

public class Corn : BasePlant
{
	protected Int32 _ammoNumber = 0;
	
	public override void Init()
	{
		this.param = new PlantParameter(0, 7, 1, 0.0f, 0.3f);
		base.Init();
		this.param.phaseLength[2] *= 2;
	}
	
	protected override void RotateHead() {
		Vector3 _angle = this.head_.localRotation.eulerAngles;

		Vector2 _aim = (this._aimPosition - (Vector2)this.mouth.transform.position);
		Vector2 _normal = _aim.normalized;

		Single _angle1 = -Mathf.Atan2(_normal.y, _normal.x) * Mathf.Rad2Deg + 75.0f + 360.0f;

		if (this._phase == PLANT_PHASE.AIM_START && this.param.phaseLength[1] > 0) {
			Single _TIME = this._time / this.param.phaseLength[1];
			_angle.y = _TIME * _angle1 + (1.0f - _TIME) * _angle.y;
		} else if (this._phase >= PLANT_PHASE.ATTACK_START && this._phase <= PLANT_PHASE.ATTACKING) {
			_angle.y = _angle1;
		} else if (this._phase == PLANT_PHASE.ATTACK_END && this.param.phaseLength[5] > 0) {
			Single _TIME = this._time / this.param.phaseLength[5];
			_angle.y = (1.0f - _TIME) * _angle1 + _TIME * _angle.y;
		}

		this.head_.localRotation = Quaternion.Euler(_angle);
	}
	
	public override BaseAmmo MakeShot() {
		CornAmmo _ammo = (CornAmmo)base.MakeShot();
		
		if (++this._ammoNumber >= 4) {
			_ammo.isSuper = this._upgradeValue > 1;
		}
		
		Vector3 _point =  (this._aimPosition - (Vector2)this.mouth.transform.position).normalized * 10;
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
			if (point.x > 5 || point.y < -4 || point.y > 4) break;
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
	
	private Boolean _isSuper = false;
	public SkinnedMeshRenderer head;
	private Mesh _mesh;
	
	protected override void NextPhase(Boolean blend)
	{
		base.NextPhase(blend);
		if (this._phase == PLANT_PHASE.RELOAD_END) {
			// переход в состояние перезарядки закончен, меняем текстуру, если кукуруза в ударе
			if (this._ammoNumber >= 4) this._ammoNumber = 0;
			
			if (this._mesh == null) this._mesh = (Mesh)GameObject.Instantiate(this.head.sharedMesh);
			
			if (this._upgradeValue > 1) {
				if (this._isSuper) {
					Vector2[] uvs = this._mesh.uv;
					for (Int32 uvIndex = 55; uvIndex < 61; uvIndex++) {
						uvs[uvIndex] = uvs[uvIndex] - new Vector2(0.044f, -0.83f);
					}
					this._mesh.uv = uvs;
					this._isSuper = false;
					this.head.sharedMesh = this._mesh;
				}
				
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
		this._phase = PLANT_PHASE.RELOAD_START;
		this.NextPhase(false);
	}
}
