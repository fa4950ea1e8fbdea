/*
 * Falling enemy that drops from above a random column, sways as it falls, and is destroyed below
 * row 9. Health, points and penalty come from per-_id tables. On death it awards its points if the
 * last projectile that hit carried an ammoId equal to _id, and otherwise subtracts its penalty.
 */
using UnityEngine;

public class AeroEnemy : BaseEnemy
{

	private Vector3 _startPosition;
	public int _id;
	public Transform box;
	private float _speed = 0.5f;

	private float _points;
	private float _penalty;

	private bool wasView;

	protected override void PhaseUpdate ()
	{
		base.PhaseUpdate ();

		_time += Time.deltaTime; 

		// Position is recomputed from the start point, not stepped. After 2 s at speed 0.5 it sits
		// one cell height below the start.
		transform.position = _startPosition - Vector3.up * _time * _speed * CONST.CELL_SIZE.y;
		// Swings between -30 and +30 degrees, following sin of elapsed time.
		transform.rotation = Quaternion.Euler (0, 0, Mathf.Sin (_time) * 30);

		if(transform.position.y < PathClass.YToCellCenterY(9)){
			Destroy(gameObject);
		}

		// wasView makes ViewEnemy fire once, when the enemy first drops below row 0.
		if (!wasView){
			if (transform.position.y < PathClass.YToCellCenterY(0))
			{
				wasView = true;
				GameLogic.ViewEnemy(GetType());
			}
		}
	}
	
	public override void Appearance ()
	{
		// Column is (int)(Random.value*6)+4, normally 4 to 9, at row -2 above the field, with z
		// between -7.6 and -7.8.
		transform.position = _startPosition = PathClass.XYToCellCenter( (int)(Random.value*6f)+4, -2f) - (7.6f + 0.2f*Random.value)*Vector3.forward;
		// Speed is varied by a factor of 0.9 to 1.1 and scaled by the fly multiplier for the
		// current complexity, offset by 2.
		_speed *= (Random.value * 0.2f + 0.9f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity+2];

		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * SIZE;

		// The atlas has 4 columns of width 0.25 and 2 rows of height 0.5; _id 5 gives offset
		// (0.25, 0).
		box.renderer.material.mainTextureOffset = new Vector2(0.25f * (_id%4), (1-(_id/4)) * 0.5f);

		_health = CONST.PARASHUTE_ENEMY_HEALTH[_id];
		_points = CONST.PARASHUTE_ENEMY_POINTS[_id];
		_penalty = CONST.PARASHUTE_ENEMY_PENALTY[_id];

	}
	
	public override TorreNor.Box _GetCollider ()
	{
		// Collider is a square of side CELL_RADIUS centred on the box, not on the parachute.
		return new TorreNor.Box(new Vector2(box.position.x-0.5f*CONST.CELL_RADIUS, box.position.y-0.5f*CONST.CELL_RADIUS), new Vector2(box.position.x+0.5f*CONST.CELL_RADIUS, box.position.y+0.5f*CONST.CELL_RADIUS));
	}

	protected override void StartDeath (bool burn)
	{
        GameObject go = (GameObject)Instantiate(Prefabs.fertelizerEffect[3]);
        go.transform.parent = transform.parent;
        go.transform.position = box.position;
		// Reward or penalty depends only on the shared BaseAmmo.ammo value.
		GameLogic.AddBoxPoints(BaseAmmo.ammo == _id ? _points : -_penalty);
        base.StartDeath (false);
        Destroy (gameObject);
	}
}
