/*
 * Holds the boss's captive plant (or frog) in a cage and breaks the cage open in stages as the
 * boss loses health. Start picks the captive from GameLogic.bossType, parents it to the boss with
 * a per-type offset and scale, and sets the cage material to its first frame. ApplyDamage uses
 * _dmg as an index into the _percent health thresholds. Each threshold crossed moves the cage
 * texture, spawns an effect, shakes the camera and shows comic text. At zero health the cage is
 * hidden and the captive plays its victory.
 */
using UnityEngine;

public class BossPlant : DefaultBoss {

	public Material cageMat;
	public Transform effect;
	public GameObject cage;
	
	private MonoBehaviour _plant;
	private int _dmg;
	/// <summary>
	/// Health-fraction thresholds for the cage stages, consumed in order via _dmg; the last entry
	/// is 0f, so the third stage needs the ratio to drop below zero.
	/// </summary>
	private float[] _percent = new float[] {0.66f, 0.3f, 0f};
	
	public override void Start ()
	{
		base.Start();
		
		// Current and maximum health both start from the per-boss constant.
		this._healthMax = this._health = CONST.BOSS_HEALTH( GameLogic.bossType );
		
		// A boss type not listed here leaves _plant null, and the placement block below is
		// skipped.
		switch( GameLogic.bossType ) {
			case BOSS_TYPE.TOMATO : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[3] );
									// The tomato raises its first two thresholds, so the first
									// cage stage fires on almost any hit (ratio below 0.99).
									this._percent[0] = 0.99f;
									this._percent[1] = 0.5f;
									break;
			case BOSS_TYPE.EGGPLANT : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[9] );
									break;
			case BOSS_TYPE.CORN : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[6] );
									break;
			case BOSS_TYPE.PUMPKIN : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[2] );
									break;
			case BOSS_TYPE.CUCUMBER : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[4] );
									break;
			case BOSS_TYPE.PEPPER : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[5] );
									break;
			case BOSS_TYPE.PEAS : this._plant = (BasePlant) Object.Instantiate( Prefabs.plantPrefabs[1] );
									break;
			// The frog is spawned with its behaviour disabled, so its own Update does not run
			// while it is caged.
			case BOSS_TYPE.FROGGY : this._plant = (Frog) Object.Instantiate( Prefabs.frog );
									this._plant.enabled = false;
									break;
		}
		
		if( this._plant != null ) {
			// Parenting makes the local position and scale below relative to the boss.
			this._plant.transform.parent = this.transform;
			switch( GameLogic.bossType ) {
				case BOSS_TYPE.FROGGY : this._plant.transform.localPosition = new Vector3(-0.01f, 0.2f, 0.3f);
										this._plant.transform.localScale = new Vector3(0.75f, 0.75f, 1);
										break;
				case BOSS_TYPE.CUCUMBER : this._plant.transform.localPosition = new Vector3(0.12f, 0.52f, 0f);
										// The negative x scale mirrors the plant horizontally; the
										// frog and eggplant keep positive scales.
										this._plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
										break;
				case BOSS_TYPE.CORN : 	this._plant.transform.localPosition = new Vector3(0.05f, 0.45f, 0f);
										this._plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
										break;
				case BOSS_TYPE.EGGPLANT : 	this._plant.transform.localPosition = new Vector3(0f, 0.2f, 0.28f);
										this._plant.transform.localScale = new Vector3(0.8f, 0.8f, 1);
										break;
				default : 	this._plant.transform.localPosition = new Vector3(-0.01f, 0.45f, 0f);
										this._plant.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
										break;
			}
			// Non-frog captives lose their glow object; the frog is not a BasePlant and has none
			// to remove.
			if( GameLogic.bossType != BOSS_TYPE.FROGGY )
			Object.Destroy( ((BasePlant) this._plant).glow );
		}
		
		// Starts the cage at offset (0, 0.5); ApplyDamage moves it to (0.5, 0.5) on the first
		// stage and to (0, 0) on later ones.
		this.cageMat.mainTextureOffset = new Vector2(0f, 0.5f);
	}

	public override void ApplyDamage (float value, bool burn)
	{
		// A dead boss ignores further hits, so the release sequence below runs only once.
		if( this._health <= 0 ) return;
		// The burn flag is always passed as false, so this boss never takes the burn path in the
		// base class.
		base.ApplyDamage (value, false);
		if( this._dmg < this._percent.Length ) {
			// Only one threshold can be consumed per call. For example, with max 1000 a hit
			// leaving 650 gives 0.65 < 0.66 and advances _dmg to 1, even if a later threshold was
			// also crossed.
			if( this._health / this._healthMax < this._percent[this._dmg] ) {
				this._dmg++;
				this.cageMat.mainTextureOffset = Vector2.one * ( this._dmg == 1 ? 0.5f : 0 );
				Transform t = (Transform) Object.Instantiate( this.effect );
				t.parent = this.transform;
				t.localPosition = new Vector3( 0, 0.62f, 0 );
				// The effect sits 0.62 up from the boss and 8.6 units toward negative z from
				// there.
				t.position -= Vector3.forward*8.6f;
				
				CameraDebug.Shake();
				
				// The text appears 0.75 cell widths left of the collider centre.
				ComicsText.Appearance( this.GetCollider().center - Vector2.right*CONST.CELL_SIZE.x*0.75f, COMICS_TEXT.CLINK, 30f );
			}
		}
		// This is checked after the base damage is applied, so the killing hit also triggers the
		// release.
		if( this._health <= 0 ) {
			cage.SetActiveRecursively( false );
			// Every captive except the eggplant is scaled to 0.8 and mirrored; the eggplant is
			// moved instead.
			if( GameLogic.bossType != BOSS_TYPE.EGGPLANT ) {
				this._plant.transform.localScale = new Vector3(-0.8f, 0.8f, 1);
			} else {
				this._plant.transform.localPosition = new Vector3( 0.17f, 0f, 0.3f );
			}
			if( GameLogic.bossType != BOSS_TYPE.FROGGY ) {
				((BasePlant) this._plant).Victory();
			} else {
				this._plant.transform.localPosition = new Vector3( -0.01f, 0f, 0.3f );
				((Frog)this._plant).anim.Play("victory");
			}
			
			// The third fertilizer effect is placed at the same spot as the stage effect.
			GameObject p = (GameObject) Object.Instantiate( Prefabs.fertelizerEffect[2] );
			p.transform.parent = this.transform;
			p.transform.localPosition = new Vector3( 0, 0.62f, 0 );
			p.transform.position -= Vector3.forward*8.6f;
				
			CameraDebug.Shake();
		}
	}
	
	/// <summary>
	/// The box is 1.3 cell radii wide, centred on the boss x, and 1.5 radii tall, measured up from
	/// the boss y.
	/// </summary>
	public override TorreNor.Box _GetCollider ()
	{
		return new TorreNor.Box( new Vector2( this.transform.position.x - 0.65f*CONST.CELL_RADIUS, this.transform.position.y ), 
						new Vector2( this.transform.position.x + 0.65f*CONST.CELL_RADIUS, this.transform.position.y + 1.5f*CONST.CELL_RADIUS ) );
	}
}
