/*
 * Keeps fertilizer objects, each with up to three health, in a shared static list that other code
 * reads by position, so the order of Awake calls decides which entry comes first. Each hit removes
 * one health and redraws the sprite cell. Once every entry is empty and none has a refill in
 * flight, GameLogic.GameOver(false) runs. RestoreHealth starts a falling bonus on each damaged
 * entry among the first two, and each landing in Update adds one health and drops again while
 * health is below the restore target.
 */
using UnityEngine;
using System;
using System.Collections;

public class Fertilizer : MonoBehaviour
{
	private Single _time;
	/// <summary>
	/// Refill target that chained drops climb toward.
	/// </summary>
	private Int32 _restoreTo;
	
	public Transform bonus;
	protected Int32 _health = 3;
	protected Int32 _healthMax = 3;

	public static ArrayList all = new ArrayList();

	private static Int32 _deathFertilizerCount = 0;

	public static void Add(Fertilizer fertilizer) {
		Fertilizer.all.Add(fertilizer);
	}

	public static void Remove(Fertilizer fertilizer) {
		Fertilizer.all.Remove(fertilizer);
	}

	public void Awake() {
		Fertilizer.Add(this);
		Vector3 scale = this.transform.localScale;
		scale *= CONST.CHARACTER_SIZE_MULTIPLIER;
		scale.x *= 0.625f;
		this.transform.localScale = scale;
		
		Int32 index = GameLogic.curentLocationNumber * 15 + GameLogic.curentLevelNumber + 1;
		
		if ((index == 6) && APvDZ_Progress.GetLevelPoints() <= 0) {
			this._health = 2;
		}
		
		// These level indices start with an empty pile, and CanRestore refuses refills on them.
		if (index == 13 || index == 29 || index == 34 || index == 42) {
			this._health = 0;
		}
	}
	
	public void OnDestroy() {
		Fertilizer.Remove(this);
	}
	
	public static Boolean CanAttack(Byte target) {
		Fertilizer fertilizer = (Fertilizer)Fertilizer.all[target];
		return fertilizer.GetHealth() > 0;
	}

	public static Boolean MakeDamage(Byte target) {
		if (Fertilizer.CanAttack(target)) {
			Fertilizer fertilizer = (Fertilizer)Fertilizer.all[target];
			fertilizer.ApplyDamage(1);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sums health rather than objects, so two full piles give 6.
	/// </summary>
	public static Int32 GetCount() {
		Int32 count = 0;
		foreach (Fertilizer fertilizer in Fertilizer.all) {
			count += fertilizer.GetHealth();
		}
		return count;
	}

	public static Boolean CanRestore() {
		Int32 index = GameLogic.curentLocationNumber * 15 + GameLogic.curentLevelNumber + 1;
		if (index == 13 || index == 29 || index == 34 || index == 42) {
			return false;
		}
		
		// True if either of the first two entries is below full health and has no drop in flight.
		if ((Fertilizer.all[0] != null && ((Fertilizer)Fertilizer.all[0])._health < 3 && ((Fertilizer)Fertilizer.all[0])._time <= 0) || (((Fertilizer)Fertilizer.all[1])._health < 3 && ((Fertilizer)Fertilizer.all[1])._time <= 0)) {
			return true;
		}
		return false;
	}
	
	public Int32 GetHealth() {
		return this._health;
	}

	public static Int32 GetDeathFertilizerCount() {
		return _deathFertilizerCount;
	}
	
	public static void Init() {
		Fertilizer._deathFertilizerCount = 0;
		APvDZ_Progress.wasFertilizerDamage = false;
	}
	
	public void Start() {
		this.renderer.material.mainTextureScale = new Vector2(0.3125f, 0.5f);
		this.renderer.material.mainTextureOffset = new Vector2(0, 0.5f);
		this.bonus.gameObject.SetActiveRecursively(false);
		
		this.SetHealth();
	}
	
	protected void SetHealth() {
		// Picks the atlas cell from health, with cells 0.3125 wide: health 3 gives offset (0.625,
		// 0.5) and health 1 gives (0, 0.5). At zero the renderer is hidden.
		this.renderer.material.mainTextureOffset = new Vector2(((this._health - 1) % 3) * 0.3125f, ((this._health - 1) / 3) == 0 ? 0.5f : 0);
		this.renderer.enabled = this._health > 0;
	}
	
	public void ApplyDamage(Int32 value) {
		APvDZ_Progress.wasFertilizerDamage = true;
		this._restoreTo -= value;
		if (this._health <= 0) return;
		Fertilizer._deathFertilizerCount++;
		this._health -= value;
		GameObject ps = (GameObject)GameObject.Instantiate(Prefabs.fertelizerEffect[1]);
		ps.transform.parent = this.transform;
		ps.transform.position = this.transform.position;
		if (this._health <= 0) {
			Fertilizer.CheckForGameOver();
		}
		this.SetHealth();
	}
	
	private static void CheckForGameOver() {
		foreach (Fertilizer fertilizer in Fertilizer.all) {
			// A pending drop (_time > 0) still counts as alive, so the game waits for it to land.
			if (fertilizer.GetHealth() > 0 || fertilizer._time > 0) return;
		}
		
		GameLogic.GameOver(false);
	}
	
	public static void RestoreHealth() {
		if (Fertilizer.GetCount() < 6) APvDZ_Progress.IncParam(ACHIEVEMENT.HEALTH);
		for (Int32 index = 0; index < 2; index++) {
			Fertilizer fertilizer = (Fertilizer)Fertilizer.all[index];
			Fertilizer anotherFertilizer = (Fertilizer)Fertilizer.all[1 - index];
			
			fertilizer._RestoreHealth();
			
			// The target adds one health, or two when the other pile is full, capped at 3. Health
			// 1 with a full partner gives min(3, 3) = 3. Mathf.Max means a target already set is
			// never lowered.
			fertilizer._restoreTo = Mathf.Max(fertilizer._restoreTo, Mathf.Min(fertilizer._health + (anotherFertilizer._health < 3 ? 1 : 2), 3));
		}
	}
	
	private void _RestoreHealth() {
		if (this._time <= 0 && this._health < 3) {
			this._time = 1;
			this.bonus.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void Update() {
		if (this._time > 0) {
			// _time runs from 1 to 0, and the height is 8 cells times 1 - (1 - t)^2. So the bonus
			// starts 8 cells up, is at 6 cells when t = 0.5, and lands on the pile at 0.
			this.bonus.position = this.transform.position + Vector3.up * (1.0f - (1.0f - this._time) * (1.0f - this._time)) * 8.0f * CONST.CELL_SIZE.y;
			this._time -= Time.deltaTime;
			if (this._time <= 0) {
				if (this._health < 3) this._health++;
				this.bonus.gameObject.SetActiveRecursively(false);
				this.SetHealth();
				
				GameObject ps = (GameObject)GameObject.Instantiate(Prefabs.fertelizerEffect[0]);
				ps.transform.parent = this.transform;
				ps.transform.position = this.transform.position;
				
				if (this._health < this._restoreTo) this._RestoreHealth();
			}
		}
	}
}
