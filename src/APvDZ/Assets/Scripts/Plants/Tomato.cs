/*
 * Implements a plant that lobs a single shot on a parabola through the aim point. GetVelocity
 * computes the launch velocity used by MakeShot, and ShowAim uses it too, so the dotted arc drawn
 * in AIM_LOOP follows the same path. RotateHead aims the head on its y axis with a 15° offset.
 * NextPhase also hides the mouth object during ATTACK_END and RELOAD_START. Init stretches the
 * attack phase so that the clip finishes halfway through it.
 */
using UnityEngine;

#region Tomato
///////////////////////////////////////////////////////////////////////////////////////////////////
public class Tomato: BasePlant {

	public override void Init() {
		param = new PlantParameter( 0, 5, 2, 0,  0.3F );
		base.Init();
		// If phaseLength[2] is 1 after base.Init, it becomes 3, the clip speed is set so that the
		// clip spans 3, and the phase is then doubled to 6.
		param.phaseLength[2] *= 3f;
		anim[_animName[2]].speed = anim[_animName[2]].length / param.phaseLength[2];
		param.phaseLength[2] *= 2f;
	}
	
	protected override void RotateHead() {
		var angle = head_.localRotation.eulerAngles;
		var angleToAim = _aimPosition - (Vector2)mouth.transform.position;
		var targetRot = -Mathf.Atan2(angleToAim.y, angleToAim.x)*Mathf.Rad2Deg * 0.85f + 15;
		if ( this._phase == PLANT_PHASE.AIM_START  &&  param.phaseLength[1] > 0  )
		{
			var t = this._time / param.phaseLength[1];
			// Blends from the angle read this frame toward targetRot, which gives an easing motion
			// rather than a fixed linear path.
			angle.y = t*targetRot + (1-t)*angle.y;
		}
		else if ( (int)this._phase >= (int)PLANT_PHASE.AIM_LOOP && (int)this._phase <= (int)PLANT_PHASE.ATTACK_LOOP  )
		{
			angle.y = targetRot;
		}
		else if ( this._phase == PLANT_PHASE.ATTACK_END  &&  param.phaseLength[5] > 0  )
		{
			// Doubling t and clamping it at 1 means the head reaches rest halfway through
			// ATTACK_END.
			var t = 2*this._time / param.phaseLength[5];
			if (t > 1)  t = 1;
			// eulerAngles is in 0–360, so angles above 180 are shifted by 360 to blend along the
			// shorter direction.
			if (angle.y > 180)
			   angle.y = (1-t) * targetRot + t*(angle.y-360);
			 else
			   angle.y = (1-t) * (targetRot+360) + t*angle.y;
		}
		head_.localRotation = Quaternion.Euler( angle );
	}

	protected override void NextPhase(bool blend) {
		base.NextPhase(blend);
		// Runs after the base advance, so the check uses the phase just entered.
		mouth.renderer.enabled = this._phase != PLANT_PHASE.ATTACK_END  &&  this._phase != PLANT_PHASE.RELOAD_START;
	}

	Vector3 GetVelocity() {
		Vector3 vecRow = this._aimPosition - (Vector2)mouth.transform.position;
		// With g = −GRAVITY.y and target offset (dx, dy), the arc reaches height dy at horizontal
		// distance dx; when dy = 0 it leaves at 30° above horizontal. Components are only finite
		// for dx > 0.
		Vector3 velocity = new Vector3( Mathf.Sqrt((Mathf.Sqrt(3)/2)*-CONST.GRAVITY.y*vecRow.x),
		                 Mathf.Sqrt(-CONST.GRAVITY.y/Mathf.Sqrt(12)) * (Mathf.Sqrt(vecRow.x) + Mathf.Sqrt(3)*vecRow.y/Mathf.Sqrt(vecRow.x)),
		                 0 );
		return velocity;
	}
	
	public override BaseAmmo MakeShot() {
		var bullet = base.MakeShot();
		bullet.Throw( GetVelocity() );
		return bullet;
	}

	public override void ShowAim() {
		if ( this._phase != PLANT_PHASE.AIM_LOOP ) return;
	
		Prefabs.mat.SetPass(0);
		Vector3 velocity = GetVelocity();
		
		float timeFly = 0;
		float size = 0.08F * CONST.CHARACTER_SIZE_MULTIPLIER;
		int frame = 10;
		GL.Begin(GL.QUADS);
		GL.Color( Color.white );
		while (true) {
			// Dividing by the current speed keeps each sample about 0.045 units along the arc.
			timeFly += 0.045f / Mathf.Sqrt(velocity.x*velocity.x + (velocity.y+CONST.GRAVITY.y*timeFly)*(velocity.y+CONST.GRAVITY.y*timeFly));
			var targetPosition = PathClass.CalculatePositionParabola(mouth.transform.position, velocity, timeFly);
			if ( targetPosition.x > PathClass.XToCellCenterX(12f) || targetPosition.y < PathClass.YToCellCenterY(8f) )
				break;
			// frame starts at 10 so the first sample is drawn; after that only every tenth sample
			// is drawn, so the dots are about 0.45 units apart.
			if (++frame < 10) continue;
			frame = 0;
			GL.TexCoord( new Vector3( 0,0,0));
			GL.Vertex3(targetPosition.x - size, targetPosition.y - size, 0);
			GL.TexCoord( new Vector3( 0,1,0));
			GL.Vertex3(targetPosition.x - size, targetPosition.y + size, 0);
			GL.TexCoord( new Vector3( 1,1,0));
			GL.Vertex3(targetPosition.x + size, targetPosition.y + size, 0);
			GL.TexCoord( new Vector3( 1,0,0));
			GL.Vertex3(targetPosition.x + size, targetPosition.y - size, 0);
		}
		GL.End();
	}
}
#endregion
