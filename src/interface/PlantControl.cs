/*
 * Runs the player's side of a level: up to three plant slots and two fertilizers spawned by
 * StartLevel, an arrow marking the active plant, and the touch and key input that selects, aims
 * and fires it. While GameLogic.isStartingLevel is set, Update drops the plants in one by one from
 * the top slot down and then calls GameLogic.StartLevel. _newActivePlant carries that intro
 * countdown, and afterwards it marks a touch that selects rather than shoots. Update also runs
 * timed effects: an earthquake rock shower, a bomb sweep, and falling stones from Quake that block
 * aiming and force every plant to reload.
 */
using UnityEngine;
using System;

public class PlantControl : InputElementBase
{
	private const Single accelerometerUpdateInterval = 1.0f / 15.0f;
	private const Single lowPassKernelWidthInSeconds = 1.0f;
	
	/// <summary>
	/// About 0.067: each Update moves the smoothed acceleration that fraction of the way toward the
	/// current reading.
	/// </summary>
	private Single lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds; // tweakable
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;

	public AudioClip[] sounds;
	
	private Single _time;
	private Vector3 _offset = Vector3.zero;
	
	private Single _earthquakeTime;
	private Int32 _earthquakeCount = -1; // счетчик волн землятресения
	
	private BasePlant[] _plants = new BasePlant[3];
	
	public Transform arrow; // стрелка, указывающах на активное растение
	
	public BaseAmmo rockAmmo;
	public BaseAmmo bombAmmo;
	
	private Single _annihilationTime; // время до запуска очередной бомбы
	private Int32 _annihilationWave = -1; // счетчик бомб на всем поле
	private Int32 _annihilationCount = -1; // счетчик бомб в ряде
	
	Single _quakeTime = 0.0f; // время падения ракеты
	public Transform[] stones; // ракеты
	
	/// <summary>
	/// Destroys every child, including the plants, fertilizers, effects and ammo this class parents
	/// under itself.
	/// </summary>
	public void RemoveAll()
	{
		foreach (Transform child in this.transform) {
			GameObject.Destroy(child.gameObject);
		}
	}
	
	public void StartLevel(PLANT_TYPE[] plantTypes)
	{
		this._canChange = true;
		if (this._plants == null) {
			this._plants = new BasePlant[3];
		}
		
		this.RemoveAll();
		Int32 plantNumber = 0;
		this._activePlant = -1;
		// Slot 3 does not exist, so the intro in Update begins by stepping down to the highest
		// filled slot.
		this._newActivePlant = 3; // убираем все растения
		this._time = 0.0f;
		
		foreach (PLANT_TYPE plant in plantTypes) {
			Int32 plantIndex = (Int32)plant;
			// Only types 1 to 9 that have a prefab fill a slot; anything else leaves it null. The
			// slot number still advances, so positions stay tied to list order.
			if (plantIndex > 0 && plantIndex < 10 && Prefabs.plantPrefabs[plantIndex] != null) {
				BasePlant newPlant = (BasePlant)GameObject.Instantiate(Prefabs.plantPrefabs[plantIndex]);
				
				if (Upgrade.GetValue(newPlant.upgradeEntity) < 0) {
					Upgrade.SetValue(newPlant.upgradeEntity, 0);
				}
				
				this._plants[plantNumber] = newPlant;
				
				this._plants[plantNumber].transform.parent = this.transform;
				// Slots sit in rows 2, 4 and 6. The plant starts 8 cells above its rest spot, the
				// same height the intro fall starts from (16 × 0.5).
				this._plants[plantNumber].transform.position = PathClass.XYToCellCenter(0.5f, plantNumber * 2 + 2) + Vector3.forward * 0.8f + Vector3.up * CONST.CELL_SIZE.y * 8;
				
				if (this._activePlant < 0) {
					this._activePlant = plantNumber;
				}
			} else {
				this._plants[plantNumber] = null;
			}
			plantNumber++;
		}
		
		if (this._activePlant >= 0) {
			this.arrow.gameObject.active = true;
			this.arrow.position = this._plants[this._activePlant].transform.position + this._offset;
		} else {
			this.arrow.gameObject.active = false;
		}
		
		// Instantiate runs each fertilizer's Awake at once, so the first one spawned here is first
		// in Fertilizer.all.
		for (Int32 fertilizerNumber = 0; fertilizerNumber < 2; fertilizerNumber++) {
			Fertilizer objFertilizer = (Fertilizer)GameObject.Instantiate(Prefabs.fertilizerPrefab);
			objFertilizer.transform.parent = this.transform;
			objFertilizer.transform.position = PathClass.XYToCellCenter(1.9f, fertilizerNumber * 2 + 4.3f) + Vector3.forward * 0.8f;
		}
		
		this._earthquakeTime = 0.0f;
		this._earthquakeCount = -1; // выключаем анимацию землтрясения
		this._annihilationTime = 0.0f;
		this._annihilationWave = -1; // выключаем анимацию зачистки
		this._annihilationCount = -1; // выключаем анимацию зачистки
		
		((InterfaceAPvDZ)InputManager.Interface).earthQuake.SetDisable(true);
	}
	
	int _activePlant = -1;
	int _newActivePlant = -1;
	int _fertilizerPrice = -1;
	
	public override void Awake()
	{
		base.Awake();
		this.arrow.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f * 0.7f;
		
		this._newActivePlant = -1;
		this._offset = new Vector3(-0.7f * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f, -0.25f * CONST.CHARACTER_SIZE_MULTIPLIER * 0.8f, -6.7f);
		
		// Seeding the filter with the current reading keeps the first frame's difference near
		// zero, so it does not trigger an earthquake.
		this.lowPassValue = Input.acceleration;
	}
	
	private Vector3 _startArrowPosition = Vector3.zero;
	
	public void Update()
	{
		// Intro phase. The return at its end holds back all other work in Update until the intro
		// finishes.
		if (GameLogic.isStartingLevel && this._newActivePlant >= 0)
		{
			this._time -= Time.deltaTime;
			if (this._time <= 0)
			{
				// Slot index 3 or an empty slot skips landing; otherwise the plant snaps to its
				// rest spot with a landing effect.
				if (this._newActivePlant < 3 && this._plants[this._newActivePlant] != null)
				{
					this._plants[this._newActivePlant].transform.position = PathClass.XYToCellCenter(0.5f, this._newActivePlant * 2 + 2) + Vector3.forward * 0.8f;
					
					GameObject ps = (GameObject)GameObject.Instantiate(Prefabs.fertelizerEffect[2]);
					ps.transform.parent = this.transform;
					ps.transform.position = PathClass.XYToCellCenter(0.5f, this._newActivePlant * 2 + 2.5f);
				}
				
				this._newActivePlant--;
				while (this._newActivePlant >= 0)
				{
					if (this._plants[this._newActivePlant] != null)
					{
						this._time = 0.5f;
						break;
					}
					this._newActivePlant--;
				}

				if (this._newActivePlant < 0)
				{
					this._time = 0.0f;
					// закончили анимацию растений, можно начинать уровень
					GameLogic.StartLevel();
					GameLogic.ViewEnemy(null);
					if (this._activePlant >= 0)
					{
						this.arrow.gameObject.active = true;
						this.arrow.position = this._plants[this._activePlant].transform.position + this._offset;
					}
				}
			} else {
				// Height is 16 × _time cells, so it is 8 cells at 0.5 s and falls linearly to 0.
				Single k = 16 * this._time;
				this._plants[this._newActivePlant].transform.position = PathClass.XYToCellCenter(0.5f, this._newActivePlant * 2 + 2) + Vector3.forward * 0.8f + Vector3.up * CONST.CELL_SIZE.y * k;
			}
			return;
		}
		
		if (this._time > 0)
		{
			this._time -= Time.deltaTime;
			// времы показа прицела = 0.3 сек
			Single f = 1.0f - Mathf.Pow(this._time / 0.3f, 2.0f);
			// With f = 1 - (_time / 0.3)^2 the arrow is 75% of the way there with 0.15 s left, so
			// it moves fast at first and eases onto the new plant's spot.
			this.arrow.position = f * (PathClass.XYToCellCenter(0.5f, this._activePlant * 2 + 2) + this._offset) + (1.0f - f) * this._startArrowPosition;
		}
		
		if (this._quakeTime > 0)
		{
			// Decreasing at double rate makes the stones fall for 0.5 s. Each one moves 8 rows,
			// from row 2i - 6.25 to its plant's row 2i + 1.75.
			this._quakeTime -= 2.0f * Time.deltaTime;
			for (SByte i = 0; i < 3; i++) {
				this.stones[i].position = PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f - 8.0f * this._quakeTime);
			}
			if (this._quakeTime <= 0) {
				for (SByte i = 0; i < 3; i++) {
					if (this._plants[i] != null) {
						this._plants[i].StartReload();
						Boom.Show(PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f), 0.5f, 0.0f, false, 3, false);
					}
				}
				for (SByte i = 0; i < 3; i++) {
					this.stones[i].gameObject.active = false;
				}
			}
		}
		
		// Key 4 or a sharp shake of the device both request an earthquake; Earthquake itself
		// decides whether one may start.
		if (Input.GetKeyDown(KeyCode.Alpha4)) {
			this.Earthquake();
		}

		this.acceleration = Input.acceleration;
		this.lowPassValue = Vector3.Lerp(this.lowPassValue, acceleration, this.lowPassFilterFactor);
		Vector3 deltaAcceleration = acceleration - this.lowPassValue;
		// Triggers when the reading departs from its smoothed value by a squared magnitude of 2 or
		// more.
		if (deltaAcceleration.sqrMagnitude >= 2.0f) {
			this.Earthquake();
		}
		
		if (GameLogic.isPause == false && GameLogic.isEnd == false) {
			// Drops one rock every 0.2 s, the first at once. Counting from 11 down to 0 gives 12
			// rocks.
			if (this._earthquakeCount >= 0) {
				this._earthquakeTime -= Time.deltaTime;
				if (this._earthquakeTime <= 0) {
					this._earthquakeTime = 0.2f;
					this._earthquakeCount--;
					
					BaseAmmo rock = (BaseAmmo)GameObject.Instantiate(this.rockAmmo);
					// Uses a random column from 3 up to 10 at row -1, thrown along -up at 8 ±20%,
					// which is between 6.4 and 9.6.
					rock.transform.position = PathClass.XYToCellCenter(UnityEngine.Random.value * 7 + 3, -1);
					rock.transform.parent = this.transform;
					rock.Throw(-8.0f * (1.0f + (UnityEngine.Random.value * 2.0f - 1.0f) * 0.2f) * Vector3.up);
					
					CameraDebug.Shake();
				}
			}
			this.AnnihilationUpdate(Time.deltaTime);
		}
		
		if (this._canChange && GameLogic.isPause == false && GameLogic.isEnd == false) {
			if (Input.GetKeyDown(KeyCode.Alpha1) && this._plants[0] != null)
			{
				if (this._activePlant != 0) {
					this._startArrowPosition = this.arrow.position;
					this._time = 0.3f;
				}
				this._activePlant = 0;
			}
			if (Input.GetKeyDown(KeyCode.Alpha2) && this._plants[1] != null)
			{
				if (this._activePlant != 1) {
					this._startArrowPosition = this.arrow.position;
					this._time = 0.3f;
				}
				this._activePlant = 1;
			}
			if (Input.GetKeyDown(KeyCode.Alpha3) && this._plants[2] != null)
			{
				if (this._activePlant != 2) {
					this._startArrowPosition = this.arrow.position;
					this._time = 0.3f;
				}
				this._activePlant = 2;
			}
		}
	}

	public void Earthquake() {
		// Needs the shared Bonuses.canShake flag and no earthquake already running. Starting one
		// consumes the flag and disables the button.
		if (Bonuses.canShake && GameLogic.isPause == false && GameLogic.isEnd == false) {
			if (this._earthquakeCount < 0) {
				this._earthquakeCount = 11;
				this._earthquakeTime = 0;
				Bonuses.canShake = false;
				((InterfaceAPvDZ)InputManager.Interface).earthQuake.SetDisable(true);
				
				this.audio.clip = sounds[0];
				this.audio.Play();
				
				APvDZ_Progress.IncParam(ACHIEVEMENT.EARTHQUAKE);
			}
		}
	}

	public Boolean CanAnnihilation() {
		return this._annihilationWave < 0;
	}

	/// <summary>
	/// A sweep starts at wave 0, so it is a single pass of 9 bombs.
	/// </summary>
	public void Annihilation() {
		if (this._annihilationWave < 0) {
			this._annihilationWave = 0;
			this._annihilationCount = 8;
			this._annihilationTime = 0;
		}
	}

	private void AnnihilationUpdate(Single deltaTime) {
		if (this._annihilationWave >= 0) {
			this._annihilationTime -= deltaTime;
			if (this._annihilationTime <= 0) {
				BaseAmmo bomb = (BaseAmmo)GameObject.Instantiate(this.bombAmmo);
				// Counting 8 down to 0 places bombs at columns 2 through 10, one every 0.5 s, the
				// first at once. When the count goes negative the wave counter reaches -1 and the
				// sweep ends.
				bomb.transform.position = PathClass.XYToCellCenter(10 - this._annihilationCount, -1.0f);
				bomb.transform.parent = this.transform;
				bomb.Throw(Vector3.zero);
				
				this._annihilationTime = 0.5f;
				this._annihilationCount--;
				if (this._annihilationCount < 0) {
					this._annihilationWave--;
					this._annihilationCount = 8;
				}
			}
		}
	}
	
	public override PRIORITY priority { get { return PRIORITY.PLANT; } }
	
	public override InputElementBase Press(Vector2 position)
	{
		// Ignores touches the base element rejects and any touch during pause or game end.
		if (base.Press(position) == null) return null;
		if (GameLogic.isPause || GameLogic.isEnd) return null;
		
		for (SByte plantIndex = 0; plantIndex < 3; plantIndex++) {
			// A touch on a plant selects it, and Release then does not fire.
			if (this._plants[plantIndex] != null && this._plants[plantIndex].HitTest(position)) {
				this._newActivePlant = plantIndex;
				break;
			}
		}
		
		if (this._newActivePlant >= 0) {
			if (this._newActivePlant != this._activePlant) {
				this._startArrowPosition = this.arrow.position;
				this._time = 0.3f;
			}
			this._activePlant = this._newActivePlant;
		} else {
			if (this._quakeTime <= 0.0f && this._activePlant >= 0) {
				// A touch at least 0.85 cell radius to the right of the active plant starts aiming
				// and blocks key selection until Release. A closer touch is treated as a
				// selection, so Release will not fire.
				if (position.x - this._plants[this._activePlant].transform.position.x >= CONST.CELL_RADIUS * 0.85f) {
					this._plants[this._activePlant].Aim(position);
					this._canChange = false;
				} else {
					this._newActivePlant = this._activePlant;
				}
			}
		}
		return this;
	}
	
	public override Boolean Move(Vector2 position)
	{
		// Losing the touch or pausing ends the drag through Release, which may still fire the
		// plant.
		if (base.Press(position) == null || GameLogic.isPause || GameLogic.isEnd) {
			this.Release(position, Vector2.zero);
			return false;
		}

		if (this._newActivePlant < 0 && this._activePlant >= 0 && this._quakeTime <= 0.0f) {
			this._plants[this._activePlant].Aim(position);
		}
		return true;
	}
	
	public override Boolean Stay(Vector2 position)
	{
		if (base.Press(position) == null || GameLogic.isPause || GameLogic.isEnd) {
			this.Release(position, Vector2.zero);
			return false;
		}

		if (this._newActivePlant < 0 && this._activePlant >= 0 && this._quakeTime <= 0.0f) {
			this._plants[this._activePlant].Aim(position);
		}
		return true;
	}
	
	Boolean _canChange;
	
	public override void Release(Vector2 position, Vector2 speed)
	{
		// A selection touch only clears the marker. Otherwise the active plant fires unless stones
		// are falling.
		if (this._newActivePlant >= 0) {
			this._newActivePlant = -1;
		} else {
			if (this._activePlant >= 0 && this._quakeTime <= 0.0f) {
				this._plants[this._activePlant].Shot();
			}
		}
		
		base.Release(position, speed);
		
		this._canChange = true;
	}
	
	public void AfterUpgrade()
	{
		for (Int32 plantIndex = 0; plantIndex < 3; plantIndex++) {
			if (this._plants[plantIndex] != null) {
				this._plants[plantIndex].AfterUpgrade();
			}
		}
	}
	
	public void Victory(Int32 fertilizerPrice)
	{
		this._fertilizerPrice = fertilizerPrice;
		for (Int32 plantIndex = 0; plantIndex < 3; plantIndex++) {
			if (this._plants[plantIndex] != null) {
				this._plants[plantIndex].Victory();
			}
		}
		
		Fertilizer fertilizer = (Fertilizer)Fertilizer.all[0];
		if (fertilizer.GetHealth() > 0) {
			// Points are health times the price, e.g. 2 × 50 = 100, shown at the pile before it is
			// destroyed.
			PointText.Create(fertilizer.transform.position, (fertilizer.GetHealth() * _fertilizerPrice) + "☭");
			GameObject.Destroy(fertilizer.gameObject);
			
			this.audio.clip = sounds[1];
			this.audio.Play();
			
			// Invoke finds the method by name, so renaming SecondFertilizerPoints breaks this
			// call.
			this.Invoke("SecondFertilizerPoints", 1.0f);
		} else {
			this.SecondFertilizerPoints();
		}
	}
	
	public void SecondFertilizerPoints()
	{
		// The last entry is the second fertilizer either way. After the delay, the first one's
		// OnDestroy has removed it from the list; on the direct path both are still listed.
		Fertilizer fertilizer = (Fertilizer)Fertilizer.all[Fertilizer.all.Count - 1];
		if (fertilizer.GetHealth() > 0) {
			PointText.Create(fertilizer.transform.position, (fertilizer.GetHealth() * _fertilizerPrice) + "☭");
			GameObject.Destroy(fertilizer.gameObject);
			
			this.audio.clip = sounds[1];
			this.audio.Play();
		}
	}
	
	public void Lose()
	{
	}
	
	public void Quake() {
		CameraDebug.Shake();
		// Set before the Release below, so Release sees falling stones and does not fire a second
		// time.
		this._quakeTime = 1.0f;
		
		// An aim in progress is fired at once with Shot(true), and the touch is ended.
		if (this._newActivePlant < 0 && this._activePlant >= 0) {
			this._plants[this._activePlant].Shot(true);
			this.Release(Vector2.zero, Vector2.zero);
		}
		
		for (SByte i = 0; i < 3; i++) {
			this.stones[i].gameObject.active = this._plants[i] != null;
			this.stones[i].position = PathClass.XYToCellBottom(0.5f, i * 2.0f + 1.75f - 8.0f * this._quakeTime);
		}
	}
}
