/*
 * Implements a plant that fires a fan of five straight pellets per shot and reuses the same five
 * ammo objects on every shot. RotateHead turns the head on its y axis toward the aim point,
 * blending in during AIM_START and out during ATTACK_END. ShowAim draws the straight aim line as
 * dots while the plant is in AIM_LOOP. The static hitCount is shared by every Peas; each shot
 * checks it for the achievement and then resets it.
 */
using UnityEngine;

#region Peas



public class Peas : BasePlant {
	public static int hitCount = 0;
	PeasAmmo[]    ammos;

	public override void Init() {
		param = new PlantParameter( 0, 2, 3, 3.5F, 0.13F);
		base.Init();
	}

	protected override void RotateHead() {
		var angle = head_.localRotation.eulerAngles;
		var angleToAim = _aimPosition - (Vector2)mouth.transform.position;
		// For an aim vector of (1,1), atan2 gives 45°, so targetRot = −45×0.85 = −38.25°.
		var targetRot = -Mathf.Atan2(angleToAim.y, angleToAim.x)*Mathf.Rad2Deg * 0.85f;
		// add own part that plant should be rotated
		if ( this._phase == PLANT_PHASE.AIM_START  &&  param.phaseLength[1] > 0  )
		{
			// interpolate on [0; _patameter2
			var t = this._time / param.phaseLength[1];
			// Adds to the head's current angle rather than replacing it; the phase-length check
			// prevents a division by zero.
			angle.y += t*targetRot;
		}
		else if ( (int)this._phase >= (int)PLANT_PHASE.AIM_LOOP && (int)this._phase <= (int)PLANT_PHASE.ATTACK_LOOP  )
		{
			angle.y += targetRot;
		}
		else if ( this._phase == PLANT_PHASE.ATTACK_END  &&  param.phaseLength[5] > 0  )
		{
			// interpolate on [0; _patameter[4]
			var t = this._time / param.phaseLength[5];
			angle.y += (1-t) * targetRot;
		}
		head_.localRotation = Quaternion.Euler( angle );
	}

	public override BaseAmmo MakeShot() {
		audio.Play();
		if (ammos == null) {
			// The five-slot array is created on the first shot; later shots move and reactivate
			// the existing pellets.
			ammos = new PeasAmmo[5];
		}

		for (int i = 0; i < 5; i++) {
			if (ammos[i] == null) {
				ammos[i] = (PeasAmmo )base.MakeShot();
			}
			else {
				ammos[i].transform.position = mouth.position;
				ammos[i].gameObject.SetActiveRecursively( true );
			}
			var velocity = 15 * (Vector3)( this._aimPosition - (Vector2)mouth.transform.position ).normalized;
			ammos[i].PeasAmmoInit();
			// The pellet spread angles are (i−2)×dispersion, that is −2d, −d, 0, d and 2d, and
			// each pellet's speed is 15 scaled by a random factor between 0.9 and 1.1.
			ammos[i].Throw( Matrix4x4.TRS( Vector3.zero, Quaternion.AngleAxis( (i-2) * param.ammoDispersion,
				Vector3.forward ), Vector3.one ).MultiplyVector( velocity * (Random.value*0.2f + 0.9f) ) );
		}

		// Fewer than five hits since the previous shot resets the achievement counter before
		// hitCount is cleared for the next volley.
		if (hitCount < 5) {
			// reset 'Five' achievement
			APvDZ_Progress.ResetParam( ACHIEVEMENT.PEAS_AMMO );
		}
		hitCount = 0;
		// Pellets are kept in the pool array, so nothing is returned to the caller.
		return null;
	}

	public override void ShowAim() {
		if ( this._phase != PLANT_PHASE.AIM_LOOP ) return;
		Prefabs.mat.SetPass(0);
		
		Vector3 velocity = (Vector3)( this._aimPosition - (Vector2)mouth.transform.position ).normalized;
		
		float timeFly = 0;
		float size = 0.08F * CONST.CHARACTER_SIZE_MULTIPLIER;
		GL.Begin(GL.QUADS);
		GL.Color( Color.white );
		while (true) {
			// Dots are placed 0.45 units apart along the unit direction; the loop ends only when a
			// point passes column 12 or leaves the band between rows 8 and −1.
			timeFly += 0.45f;
			var targetPosition = PathClass.CalculatePositionLine( mouth.transform.position, velocity, timeFly);
			if ( targetPosition.x > PathClass.XToCellCenterX(12f) || targetPosition.y < PathClass.YToCellCenterY(8f)
				|| targetPosition.y > PathClass.YToCellCenterY(-1f) ) break;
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
