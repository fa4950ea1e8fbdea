// The level scenes "02_back_0".."02_back_2": the game logic, the board, the camera, and the prefabs of
// plants, ammo, enemies, bosses, bonuses and effects, built in code with the clips each class plays.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// scene objects that get Unity's defaults for the fields left empty (the engine wakes them once the scene is built)
	static List<GameObject> _waiting = new List<GameObject>();

	static void BuildLevel(int location)
	{
		_waiting.Clear();

		// the 01_menu InputManager lives on; this copy removes itself
		Make("InputManager", null, typeof(Camera), typeof(InputManager));

		GameObject cameraObject = Obj("Main Camera", null, typeof(Camera), typeof(CameraDebug));
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraObject.GetComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 0.5f * InputManager.pixelSize * Mathf.Min(Screen.width, Screen.height);

		Prefabs prefabs = BuildPrefabs();

		GameObject pathObject = Obj("PathClass", null, typeof(PathClass));
		Material shelfMaterial = Mat("shelf");
		GameObject shelf = Prefab("Shelf", typeof(MeshFilter), typeof(MeshRenderer));
		shelf.GetComponent<MeshRenderer>().sharedMaterial = shelfMaterial;
		pathObject.GetComponent<PathClass>().shelfPrefab = shelf;

		AllLevels allLevels = LevelTexts();

		// PlantControl and Enemies clear their children at each start: the arrow, stones and banner sit apart
		GameObject arrow = Obj("Arrow", null, typeof(MeshFilter), typeof(MeshRenderer));
		arrow.GetComponent<MeshRenderer>().sharedMaterial = Mat("arrow");
		Transform[] stones = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject stone = new GameObject("Stone" + i);
			stone.AddComponent<MeshFilter>();
			stone.AddComponent<MeshRenderer>().sharedMaterial = Mat("stone");
			stone.active = false;
			stones[i] = stone.transform;
		}
		GameObject plantsObject = Obj("PlantControl", null, typeof(AudioSource), typeof(PlantControl));
		PlantControl plantControl = plantsObject.GetComponent<PlantControl>();
		plantControl.arrow = arrow.transform;
		plantControl.stones = stones;
		plantControl.rockAmmo = AmmoPrefab("Rock", typeof(RockAmmo), null).GetComponent<BaseAmmo>();
		plantControl.bombAmmo = AmmoPrefab("AirBomb", typeof(RedBaronAmmo), null).GetComponent<BaseAmmo>();
		plantControl.sounds = new AudioClip[] { Clip("earthquake", 3f), Clip("fertilizer_points", 1f) };
		plantsObject.GetComponent<AudioSource>().playOnAwake = false;

		GameObject attack = Obj("AttackBanner", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Animation));
		attack.GetComponent<MeshRenderer>().sharedMaterial = Mat("attack");
		Anim(attack, 2f, "attack");
		GameObject enemiesObject = Obj("Enemies", null, typeof(AudioSource), typeof(Enemies));
		Enemies enemies = enemiesObject.GetComponent<Enemies>();
		enemies.sounds = new AudioClip[9];
		for (int i = 0; i < 7; i++) enemies.sounds[i] = Clip("zombie_ambient" + i, 2f);
		enemies.sounds[7] = Clip("untouchable", 2f);
		enemies.sounds[8] = Clip("wave", 2f);
		enemies.attack = attack.GetComponent<Animation>();
		enemies.frogPrefab = prefabs._frog;
		GameObject secretBoxes = Prefab("SecretBoxes", typeof(MeshFilter), typeof(MeshRenderer));
		secretBoxes.GetComponent<MeshRenderer>().sharedMaterial = Mat("secret_boxes");
		enemies.secretBoxes = secretBoxes.transform;
		enemiesObject.GetComponent<AudioSource>().playOnAwake = false;

		Obj("Bonuses", null, typeof(Bonuses));

		GameObject fogObject = Obj("Fog", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(FogAnim));
		fogObject.GetComponent<MeshRenderer>().sharedMaterial = Mat("fog");
		fogObject.transform.position = new Vector3(0, 0, -8.5f);

		GameObject logicObject = Obj("GameLogic", null, typeof(GameLogic));
		GameLogic logic = logicObject.GetComponent<GameLogic>();
		logic.plants = plantControl;
		logic.allLevels = allLevels;
		logic.fog = fogObject.GetComponent<FogAnim>();
		logic.shelfMaterial = shelfMaterial;
		logic.shelfTextures = new Texture[] { new Texture2D(1024, 512) { name = "shelf_east" }, new Texture2D(1024, 512) { name = "shelf_west" }, new Texture2D(1024, 512) { name = "shelf_north" } };

		Obj("InterfaceLogicInGame", null, typeof(InterfaceLogicInGame));

		BuildBackground(location, prefabs);

		foreach (GameObject go in _waiting) Defaults(go);
		_waiting.Clear();
	}

	// the board's backdrop: planes, sky, swaying grass, a scrolling water band, ambient particles, the music
	static void BuildBackground(int location, Prefabs prefabs)
	{
		string[] names = { "east", "west", "north" };
		GameObject back = Obj("Background", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Plane));
		back.GetComponent<MeshRenderer>().sharedMaterial = Mat("back_" + names[location]);
		back.transform.position = new Vector3(0, 0, 5);
		Plane plane = back.GetComponent<Plane>();
		plane.meshRect = new Rect(-7.2f, -4.8f, 14.4f, 9.6f);
		plane.uvRect = new Rect(0, 0, 1, 1);

		GameObject sky = Obj("Sky", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Plane), typeof(Sky));
		sky.GetComponent<MeshRenderer>().sharedMaterial = Mat("sky_" + names[location]);
		sky.transform.position = new Vector3(0, 3f, 4.5f);
		sky.GetComponent<Plane>().meshRect = new Rect(-7.2f, -1f, 14.4f, 2f);
		sky.GetComponent<Plane>().uvRect = new Rect(0, 0, 1, 1);

		GameObject grass = Obj("Grass", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(Skew));
		grass.GetComponent<MeshRenderer>().sharedMaterial = Mat("grass");
		grass.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		grass.transform.position = new Vector3(-5f, -3.8f, -7.5f);

		Material water = Mat("water");
		GameObject band = Obj("Water", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(UV2Offset));
		band.GetComponent<MeshRenderer>().sharedMaterial = water;
		band.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		band.transform.position = new Vector3(0, -4.2f, 4f);
		UV2Offset offset = band.GetComponent<UV2Offset>();
		offset.mat = water;
		offset.speed = new Vector2(0.05f, 0);

		GameObject leaves = Obj("Leaves", null, typeof(ParticleEmitter), typeof(PauseParticle));
		leaves.transform.position = new Vector3(0, 4.5f, -6f);

		GameObject music = Obj("Music", null, typeof(AudioSource), typeof(TotalVolume));
		AudioSource source = music.GetComponent<AudioSource>();
		source.clip = Clip("music_" + names[location], 60f);
		source.loop = true;
		music.GetComponent<TotalVolume>().value = 1f;

		GameObject low = Obj("LowResource", null, typeof(LowResource));
		LowResource lowResource = low.GetComponent<LowResource>();
		lowResource.prefabs = prefabs;
		lowResource.plantPrefabs = prefabs._plantPrefabs;
		lowResource.enemyPrefabs = prefabs._enemyPrefabs;
		lowResource.plantPrefabsCheck = new bool[prefabs._plantPrefabs.Length];
		lowResource.enemyPrefabsCheck = new bool[prefabs._enemyPrefabs.Length];
		lowResource.list = new TextureItem[] { new TextureItem { texture = back.GetComponent<MeshRenderer>().sharedMaterial.mainTexture, maxTextureSize = 1024 } };
	}

	static Prefabs BuildPrefabs()
	{
		GameObject go = Obj("Prefabs", null, typeof(Prefabs));
		Prefabs p = go.GetComponent<Prefabs>();
		p._mat = Mat("aim_dot");
		p._matLine = Mat("aim_line");
		p._burnShader = Shader.Find("Burn");
		p._burnTexture = new Texture2D(256, 256) { name = "burn" };
		p._bubleMaterial = Mat("buble");
		p._textMaterial = Mat("font");

		p._burnFX = Effect("BurnFX").GetComponent<ParticleEmitter>();
		p._fertelizerEffect = new GameObject[7];
		string[] effects = { "RestoreFX", "DamageFX", "PlantLandFX", "BoxFX", "ExplosionFX", "PlateBreakFX", "PlateLandFX" };
		for (int i = 0; i < effects.Length; i++) p._fertelizerEffect[i] = Effect(effects[i]);
		GameObject freeze = Prefab("Freeze", typeof(ParticleSystem));
		p._freeze = freeze;
		GameObject slow = Prefab("Slow", typeof(MeshFilter), typeof(MeshRenderer), typeof(Slow));
		slow.GetComponent<MeshRenderer>().sharedMaterial = Mat("slow");
		p._slow = slow;

		p._boom = new Boom[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject boom = Prefab("Boom" + i, typeof(MeshFilter), typeof(MeshRenderer), typeof(Boom));
			boom.GetComponent<MeshFilter>().sharedMesh = Quad(4);
			boom.GetComponent<MeshRenderer>().sharedMaterial = Mat("boom" + i);
			p._boom[i] = boom.GetComponent<Boom>();
		}

		GameObject comics = Prefab("ComicsText", typeof(MeshFilter), typeof(MeshRenderer), typeof(ComicsText));
		comics.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		comics.GetComponent<MeshRenderer>().sharedMaterial = Mat("comics");
		p._comicsTextPrefab = comics.GetComponent<ComicsText>();

		GameObject hitFX = Effect("HitFX");
		GameObject gadget = Prefab("Gadget", typeof(MeshFilter), typeof(MeshRenderer));
		gadget.GetComponent<MeshRenderer>().sharedMaterial = Mat("gadget");

		// plants, by PLANT_TYPE
		p._plantPrefabs = new BasePlant[(int)PLANT_TYPE.TOTAL];
		string[] shooter = { "idle", "at_start", "aim_loop", "at", "at_end", "rel_start", "rel_loop", "rel_end", "victory" };
		p._plantPrefabs[(int)PLANT_TYPE.PEAS] = PlantPrefab("Peas", typeof(Peas), UPGRADE_ENTITY.PEAS, AmmoPrefab("PeasAmmo", typeof(PeasAmmo), hitFX), gadget, shooter);
		p._plantPrefabs[(int)PLANT_TYPE.PUMPKIN] = PlantPrefab("Pumpkin", typeof(Pumpkin), UPGRADE_ENTITY.PUMPKIN, null, gadget,
			"idle", "at_start", "aim_loop", "at", "at_loop", "at_end", "rel_start", "rel_loop", "rel_end", "victory");
		p._plantPrefabs[(int)PLANT_TYPE.TOMATO] = PlantPrefab("Tomato", typeof(Tomato), UPGRADE_ENTITY.TOMATO, AmmoPrefab("TomatoAmmo", typeof(TomatoAmmo), null), gadget, shooter);
		p._plantPrefabs[(int)PLANT_TYPE.CUCUMBER] = PlantPrefab("Cucumber", typeof(Cucumber), UPGRADE_ENTITY.CUCUMBER, AmmoPrefab("CucumberAmmo", typeof(CucumberAmmo), hitFX), gadget, shooter);
		p._plantPrefabs[(int)PLANT_TYPE.PEPPER] = PlantPrefab("Pepper", typeof(Pepper), UPGRADE_ENTITY.PEPPER, AmmoPrefab("PepperAmmo", typeof(PepperAmmo), null), gadget, shooter);
		p._plantPrefabs[(int)PLANT_TYPE.CORN] = PlantPrefab("Corn", typeof(Corn), UPGRADE_ENTITY.CORN, AmmoPrefab("CornAmmo", typeof(CornAmmo), null), gadget, shooter);
		p._plantPrefabs[(int)PLANT_TYPE.SUNFLOWER_AG] = PlantPrefab("Sunflower", typeof(SunflowerAG), UPGRADE_ENTITY.SUNFLOWER, AmmoPrefab("SunflowerAmmo", typeof(SunflowerAmmo), hitFX), gadget,
			"idle", "at_start", "aim_loop", "at", "at_loop", "at_end", "rel_start", "rel_loop", "rel_end", "victory");
		p._plantPrefabs[(int)PLANT_TYPE.EGGPLANT] = PlantPrefab("Eggplant", typeof(Eggplant), UPGRADE_ENTITY.FERTILIZER, null, gadget, "idle", "victory");

		GameObject sack = Prefab("Fertilizer", typeof(MeshFilter), typeof(MeshRenderer), typeof(Fertilizer));
		sack.GetComponent<MeshRenderer>().sharedMaterial = Mat("fertilizer");
		GameObject seeds = Make("bonus", sack.transform, typeof(MeshFilter), typeof(MeshRenderer));
		seeds.GetComponent<MeshRenderer>().sharedMaterial = Mat("fertilizer_bonus");
		sack.GetComponent<Fertilizer>().bonus = seeds.transform;
		p._fertilizerPrefab = sack.GetComponent<Fertilizer>();

		Bonus bonus = BonusPrefab();
		p._frog = FrogPrefab(bonus);

		// good pilots: [0] pilot, [1] red baron
		p._goodPilotBase = new GoodPilotBase[] {
			GoodPilotPrefab("PilotGood", typeof(PilotGood), AmmoPrefab("PilotAmmo", typeof(PilotAmmo), null)),
			GoodPilotPrefab("RedBaronGood", typeof(RedBaronGood), AmmoPrefab("RedBaronAmmo", typeof(RedBaronAmmo), null))
		};

		// parachutes: [0] a bomb, [1] a bonus box
		GameObject chuteBomb = Prefab("ParachuteBomb", typeof(Parachute));
		GameObject bomb = Make("Aerobomb", chuteBomb.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Aerobomb));
		bomb.GetComponent<MeshRenderer>().sharedMaterial = Mat("aerobomb");
		GameObject chuteBox = Prefab("ParachuteBox", typeof(Parachute));
		GameObject box = Make("Aerobox", chuteBox.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Aerobox));
		box.GetComponent<MeshRenderer>().sharedMaterial = Mat("aerobox");
		box.GetComponent<Aerobox>().bonusPrefab = bonus;
		p._aeroPrafab = new Parachute[] { chuteBomb.GetComponent<Parachute>(), chuteBox.GetComponent<Parachute>() };

		p._enemyPrefabs = EnemyPrefabs();
		p._bossPrefabs = BossPrefabs();

		foreach (FieldInfo f in typeof(Prefabs).GetFields())
		{
			object v = f.GetValue(p);
			if (v is Component) Defaults(((Component)v).gameObject);
			else if (v is GameObject) Defaults((GameObject)v);
			else if (v is Array) foreach (object o in (Array)v) if (o is Component) Defaults(((Component)o).gameObject);
		}
		return p;
	}

	static BasePlant PlantPrefab(string name, Type type, UPGRADE_ENTITY entity, BaseAmmo ammo, GameObject gadget, params string[] clips)
	{
		GameObject go = Prefab(name, type, typeof(AudioSource));
		BasePlant plant = (BasePlant)go.GetComponent(type);
		plant.anim = Anim(go, 0.5f, clips);
		plant.upgradeEntity = entity;
		plant.ammo = ammo;
		// a bird's box scores when hit by the ammo of its colour: one colour a plant
		if (ammo != null) ammo.ammoId = (int)entity;
		plant.gadget = gadget;
		plant.relSound = Clip(name + "_reload", 0.5f);
		plant.deathSound = Clip(name + "_death", 0.5f);
		plant.attackSound = Clip(name + "_attack", 0.5f);
		AudioSource audio = go.GetComponent<AudioSource>();
		audio.clip = plant.attackSound;
		audio.playOnAwake = false;

		GameObject body = Make("body", go.transform, typeof(SkinnedMeshRenderer));
		SkinnedMeshRenderer skin = body.GetComponent<SkinnedMeshRenderer>();
		skin.sharedMaterial = Mat(name);
		skin.sharedMesh = Quad(64);
		GameObject head = Make("head", go.transform);
		head.transform.localPosition = new Vector3(0, 0.6f, 0);
		GameObject mouth = Make("mouth", head.transform);
		mouth.transform.localPosition = new Vector3(0.4f, 0.1f, 0);
		plant.head_ = head.transform;
		plant.mouth = mouth.transform;
		plant.upgrade = new Transform[] { Make("upgrade1", head.transform).transform, Make("upgrade2", head.transform).transform };

		if (plant is Tomato)
		{
			mouth.AddComponent<MeshFilter>();
			mouth.AddComponent<MeshRenderer>().sharedMaterial = Mat("tomato_ammo");
		}
		if (plant is Corn) ((Corn)plant).head = skin;
		if (plant is Pumpkin)
		{
			Pumpkin pumpkin = (Pumpkin)plant;
			GameObject arrow = Make("arrow", go.transform, typeof(MeshFilter), typeof(MeshRenderer));
			arrow.GetComponent<MeshRenderer>().sharedMaterial = Mat("pumpkin_arrow");
			arrow.GetComponent<MeshRenderer>().enabled = false;
			pumpkin.arrow = arrow.GetComponent<MeshRenderer>();
			pumpkin.smr = skin;
			pumpkin.meshes = new Mesh[] { skin.sharedMesh, Quad(64) };
			pumpkin.jumpStart = Clip("pumpkin_jump_start", 0.5f);
			pumpkin.jumpEnd = Clip("pumpkin_jump_end", 0.5f);
			// the flight lasts this clip's length for each half cell radius of the way
			plant.anim.AddClip("aim_loop", 1f / 15, WrapMode.Loop);
		}
		return plant;
	}

	static BaseAmmo AmmoPrefab(string name, Type type, GameObject effect)
	{
		GameObject go = Prefab(name, typeof(MeshFilter), typeof(MeshRenderer), type);
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		BaseAmmo ammo = (BaseAmmo)go.GetComponent(type);
		if (effect != null) ammo.effect = effect.GetComponent<ParticleEmitter>();
		if (ammo is CornAmmo)
		{
			GameObject smoke = Make("smoke", go.transform, typeof(MeshFilter), typeof(MeshRenderer));
			smoke.GetComponent<MeshRenderer>().sharedMaterial = Mat("corn_smoke");
			((CornAmmo)ammo)._renderer = go.GetComponent<MeshRenderer>();
			((CornAmmo)ammo)._smoke = smoke.GetComponent<MeshRenderer>();
		}
		if (ammo is TomatoAmmo)
		{
			((TomatoAmmo)ammo).mf = go.GetComponent<MeshFilter>();
			((TomatoAmmo)ammo).bulletMeshes = new Mesh[] { go.GetComponent<MeshFilter>().sharedMesh, Quad(4) };
		}
		if (ammo is PepperAmmo)
		{
			GameObject fire = Prefab("Fire", typeof(ParticleEmitter), typeof(PauseParticle), typeof(Fire));
			((PepperAmmo)ammo).fire = fire.GetComponent<Fire>();
		}
		return ammo;
	}

	static GoodPilotBase GoodPilotPrefab(string name, Type type, BaseAmmo ammo)
	{
		GameObject go = Prefab(name, type, typeof(GoodPilotClick));
		GameObject body = Make("body", go.transform, typeof(SkinnedMeshRenderer));
		body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Mat(name);
		body.GetComponent<SkinnedMeshRenderer>().sharedMesh = Quad(8);
		GoodPilotBase pilot = (GoodPilotBase)go.GetComponent(type);
		pilot.anim = Anim(go, 0.5f, "mov", "at");
		pilot.ammo = ammo;
		go.GetComponent<GoodPilotClick>().owner = pilot;
		return pilot;
	}

	static Bonus BonusPrefab()
	{
		GameObject go = Prefab("Bonus", typeof(MeshFilter), typeof(MeshRenderer), typeof(Bonus));
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat("bonus");
		go.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		go.GetComponent<Bonus>().effect = Effect("BonusTakeFX").transform;
		return go.GetComponent<Bonus>();
	}

	static Frog FrogPrefab(Bonus bonus)
	{
		GameObject go = Prefab("Frog", typeof(Frog));
		Frog frog = go.GetComponent<Frog>();
		// victory: the freed frog in a boss cage
		frog.anim = Anim(go, 0.5f, "jump_start", "idle", "idle2", "idle3", "spc_start", "spc_loop", "spc_end", "spc_loop2", "spit", "spit_end", "jump_end", "victory");
		GameObject body = Make("body", go.transform, typeof(SkinnedMeshRenderer));
		body.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("frog");
		body.GetComponent<SkinnedMeshRenderer>().sharedMesh = Quad(8);
		GameObject mouth = Make("mouth", go.transform);
		mouth.transform.localPosition = new Vector3(0.3f, 0.5f, 0);
		GameObject tongue = Make("tongue", go.transform, typeof(MeshFilter), typeof(MeshRenderer));
		tongue.GetComponent<MeshRenderer>().sharedMaterial = Mat("frog_tongue");
		frog.mouth = mouth.transform;
		frog.tongue = tongue.transform;
		frog.bonusPrefab = bonus;
		frog.jumpSound = Clip("frog_jump", 0.5f);
		frog.attackSound = Clip("frog_attack", 0.5f);
		frog.chewSound = Clip("frog_chew", 0.5f);
		frog.splitSound = Clip("frog_spit", 0.5f);
		return frog;
	}

	// enemies by ENEMY_TYPE; WAVE and RED_BARON_GOOD have none (the good pilots are apart), PILOT_GOOD holds
	// the carrot bomb a CarrotBomber drops, the birds all come from BIRD_ROSE
	static BaseEnemy[] EnemyPrefabs()
	{
		BaseEnemy[] res = new BaseEnemy[(int)ENEMY_TYPE.BIRD_RED + 1];
		string[] walk = { "mov", "jump_start", "jump", "jump_end" };
		string[] land = { "land_loop", "land_end" };

		res[(int)ENEMY_TYPE.INFANTRY] = Enemy("Infantry", typeof(Infantry), true, Join(land, walk, "at", "death"));
		res[(int)ENEMY_TYPE.DESANT] = Enemy("Desant", typeof(HeavyInfantry), true, Join(land, walk, "at", "death"));
		res[(int)ENEMY_TYPE.HEAVY_INFANTRY] = Enemy("HeavyInfantry", typeof(HeavyInfantry), true, Join(walk, "at", "death"));

		Kamikaze kamikaze = (Kamikaze)Enemy("Kamikaze", typeof(Kamikaze), true, Join(walk, "at", "death"));
		kamikaze.specSound = Clip("kamikaze_wick", 0.5f);
		GameObject wick = Make("wick", kamikaze.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(KamikazeWick));
		wick.transform.localPosition = new Vector3(0.1f, 1.4f, 0);
		wick.GetComponent<MeshRenderer>().sharedMaterial = Mat("wick");
		GameObject centre = Make("center", wick.transform);
		KamikazeWick kamikazeWick = wick.GetComponent<KamikazeWick>();
		kamikazeWick.kamikaze = kamikaze;
		kamikazeWick.center = centre.transform;
		kamikazeWick.shader = Shader.Find("Particles/Additive");
		kamikazeWick.mr = wick.GetComponent<MeshRenderer>();
		kamikaze.wick = kamikazeWick;
		res[(int)ENEMY_TYPE.KAMIKAZE] = kamikaze;

		res[(int)ENEMY_TYPE.PILOT] = Enemy("Pilot", typeof(Pilot), true, "mov", "at", "death", "death_loop");
		res[(int)ENEMY_TYPE.RED_BARON] = Enemy("RedBaron", typeof(RedBaron), true, "mov", "at", "death", "death_loop");
		res[(int)ENEMY_TYPE.CARROT] = Enemy("Carrot", typeof(Carrot), true, Join(walk, "death"));
		res[(int)ENEMY_TYPE.CARROT_BOMBER] = Enemy("CarrotBomber", typeof(CarrotBomber), true, "mov", "at", "death", "death_loop");
		res[(int)ENEMY_TYPE.PILOT_GOOD] = Enemy("CarrotBombDrop", typeof(CarrotBombNew), true, Join(land, walk, "at"));

		string[] carrier = Join(walk, "mov2", "jump_start2", "jump2", "jump_end2", "spc_start", "spc_end", "at", "at2", "death", "death2");
		Gravedigger gravedigger = (Gravedigger)Enemy("Gravedigger", typeof(Gravedigger), true, carrier);
		gravedigger.plate = Plate(gravedigger.gameObject);
		res[(int)ENEMY_TYPE.GRAVEDIGGER] = gravedigger;
		SeniorGravedigger senior = (SeniorGravedigger)Enemy("SeniorGravedigger", typeof(SeniorGravedigger), true, carrier);
		senior.plate = Plate(senior.gameObject);
		res[(int)ENEMY_TYPE.SENIOR_GRAVEDIGGER] = senior;

		string[] bird = { "mov", "mov2", "at", "at_loop", "death" };
		res[(int)ENEMY_TYPE.INTELLIGENT] = Enemy("Intelligent", typeof(Intelligent), true, bird);
		res[(int)ENEMY_TYPE.ELUSIVE] = Enemy("Elusive", typeof(Elusive), true, bird);
		SturdyFellow sturdy = (SturdyFellow)Enemy("SturdyFellow", typeof(SturdyFellow), true, "mov", "spc_start", "spc_loop", "spc_end", "at", "at_loop", "death");
		sturdy.specSound = Clip("sturdy_spc", 0.5f);
		GameObject click = Make("click", sturdy.transform, typeof(SturdlyFellowClick));
		click.GetComponent<SturdlyFellowClick>().bird = sturdy;
		res[(int)ENEMY_TYPE.STURDY_FELLOW] = sturdy;

		Pyrotechnist pyro = (Pyrotechnist)Enemy("Pyrotechnist", typeof(Pyrotechnist), true, Join(walk, "spc_start", "spc_end", "at", "death", "death2"));
		GameObject item = Make("item", pyro.transform, typeof(MeshFilter), typeof(MeshRenderer));
		item.transform.localPosition = new Vector3(-0.2f, 0.8f, 0);
		item.GetComponent<MeshRenderer>().sharedMaterial = Mat("pyro_rocket");
		pyro.itemBones = new Transform[] { item.transform };
		pyro.rocketRenderer = item.GetComponent<MeshRenderer>();
		pyro.wick = Make("wickFX", item.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		pyro.fire = Make("fireFX", pyro.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		pyro.fire.emit = false;
		pyro.spec_sounds = new AudioClip[] { Clip("pyro_wick", 0.5f), Clip("pyro_fire", 0.5f), Clip("pyro_place", 0.5f) };
		GameObject pyroWick = Make("wick", item.transform, typeof(PyrotechnistWick));
		pyroWick.GetComponent<PyrotechnistWick>().pyrotechnist = pyro;
		GameObject rocket = Make("rocket", pyro.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(PyrotechnistRocket));
		rocket.GetComponent<MeshRenderer>().sharedMaterial = Mat("pyro_rocket");
		rocket.GetComponent<MeshRenderer>().enabled = false;
		PyrotechnistRocket pyroRocket = rocket.GetComponent<PyrotechnistRocket>();
		pyroRocket.stars = Make("stars", rocket.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		pyroRocket.fire = Make("fire", rocket.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
		pyroRocket.fire.emit = false;
		pyroRocket.sound = Clip("rocket_fly", 1f);
		pyroRocket.smrAdd = new SkinnedMeshRenderer[0];
		pyro.rocket = pyroRocket;
		res[(int)ENEMY_TYPE.PYROTECHNIST] = pyro;

		res[(int)ENEMY_TYPE.CARROT_BOMB] = Enemy("CarrotBomb", typeof(CarrotBombNew), true, Join(walk, "at"));
		Jackson jackson = (Jackson)Enemy("Jackson", typeof(Jackson), true, Join(walk, "mov2", "spc_start", "at", "death"));
		jackson.specSound = Clip("jackson_spc", 0.5f);
		res[(int)ENEMY_TYPE.JACKSON] = jackson;

		Dyson dyson = (Dyson)Enemy("Dyson", typeof(Dyson), false, "idle", "mov", "jump_start", "jump", "jump_end", "spc", "at", "death", "death_loop");
		dyson.sounds = new AudioClip[] { Clip("dyson_land", 0.5f), Clip("dyson_spc", 0.5f) };
		res[(int)ENEMY_TYPE.BOSS_DYSON] = dyson;

		res[(int)ENEMY_TYPE.GORILLA] = Gorilla("Gorilla", false);
		res[(int)ENEMY_TYPE.GORILLA_BIG] = Gorilla("GorillaBig", true);

		string[] boxes = { "Pepper", "Cucumber", "Tomato", "Sunflower", "Peas", "Corn" };
		for (int i = 0; i < boxes.Length; i++)
		{
			CarrotBox carrotBox = (CarrotBox)Enemy("CarrotBox" + boxes[i], typeof(CarrotBox), true, Join(walk, "mov2", "jump_start2", "jump2", "jump_end2", "death"));
			carrotBox.glow = Make("glow", carrotBox.transform, typeof(MeshFilter), typeof(MeshRenderer));
			carrotBox.glow.GetComponent<MeshRenderer>().sharedMaterial = Mat("box_glow");
			GameObject crate = Make("box", carrotBox.transform, typeof(MeshFilter), typeof(MeshRenderer));
			crate.GetComponent<MeshFilter>().sharedMesh = Quad(4);
			crate.GetComponent<MeshRenderer>().sharedMaterial = Mat("box_" + boxes[i]);
			carrotBox.box = crate.GetComponent<MeshFilter>();
			res[(int)ENEMY_TYPE.BOX_PEPPER + i] = carrotBox;
		}

		AeroEnemy aero = (AeroEnemy)Enemy("Bird", typeof(AeroEnemy), false);
		GameObject birdBox = Make("box", aero.transform, typeof(MeshFilter), typeof(MeshRenderer));
		birdBox.transform.localPosition = new Vector3(0, -0.6f, 0);
		birdBox.GetComponent<MeshRenderer>().sharedMaterial = Mat("bird_boxes");
		aero.box = birdBox.transform;
		res[(int)ENEMY_TYPE.BIRD_ROSE] = aero;
		return res;
	}

	// bosses by the indexes Enemies uses: [1] Captain, [2] a caged plant, [3] Zombopoleon, [4] the King, [5] Dracula
	static DefaultBoss[] BossPrefabs()
	{
		DefaultBoss[] res = new DefaultBoss[6];

		Captain captain = (Captain)Enemy("Captain", typeof(Captain), false, "idle", "idle4", "idle2", "idle3", "death");
		captain.sounds = new AudioClip[] { Clip("captain_air", 1f), Clip("captain_idle", 1f), Clip("captain_hit", 1f) };
		res[1] = captain;

		BossPlant cage = (BossPlant)Enemy("BossPlant", typeof(BossPlant), false);
		cage.smr = null;
		cage.cageMat = Mat("cage");
		GameObject bars = Make("cage", cage.transform, typeof(MeshFilter), typeof(MeshRenderer));
		bars.GetComponent<MeshRenderer>().sharedMaterial = cage.cageMat;
		cage.cage = bars;
		cage.effect = Effect("ClinkFX").transform;
		res[2] = cage;

		Zombopoleon zombopoleon = (Zombopoleon)Enemy("Zombopoleon", typeof(Zombopoleon), false,
			"idle_start", "idle_loop", "idle_end", "idle2", "idle4", "idle3_start", "idle3_end", "at_start", "at_end", "at2_start", "at2_end", "death");
		zombopoleon.sounds = new AudioClip[] { Clip("zombopoleon_0", 1f), Clip("zombopoleon_1", 1f), Clip("zombopoleon_2", 1f) };
		GameObject ball = Make("ball", zombopoleon.transform, typeof(MeshFilter), typeof(MeshRenderer));
		ball.GetComponent<MeshRenderer>().sharedMaterial = Mat("cannon_ball");
		zombopoleon.ball = ball.transform;
		zombopoleon.stars = Make("stars", zombopoleon.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		GameObject muzzle = Make("muzzle", zombopoleon.transform, typeof(ParticleEmitter), typeof(AudioSource));
		muzzle.transform.localPosition = new Vector3(-1f, 1.2f, 0);
		muzzle.GetComponent<AudioSource>().clip = Clip("cannon", 1f);
		muzzle.GetComponent<AudioSource>().playOnAwake = false;
		zombopoleon.boomSound = muzzle.GetComponent<AudioSource>();
		zombopoleon.boomFx = muzzle.GetComponent<ParticleEmitter>();
		GameObject bullet = Prefab("ZombopoleonBullet", typeof(MeshFilter), typeof(MeshRenderer), typeof(ZombopoleonBullet));
		bullet.GetComponent<MeshRenderer>().sharedMaterial = Mat("cannon_ball");
		zombopoleon.bullet = bullet.GetComponent<ZombopoleonBullet>();
		res[3] = zombopoleon;

		KingBoss king = (KingBoss)Enemy("KingBoss", typeof(KingBoss), false,
			"idle", "idle2", "idle3", "idle4", "spc", "attack_start", "attack_loop", "attack_end1a", "attack_end1b", "attack_end2", "death_start", "death_end");
		king.sounds = new AudioClip[8];
		for (int i = 0; i < 8; i++) king.sounds[i] = Clip("king_" + i, 1f);
		GameObject hand = Make("bulletPosition", king.transform);
		hand.transform.localPosition = new Vector3(-0.8f, 1.5f, 0);
		king.bulletPosition = hand.transform;
		GameObject crown = Prefab("KingBullet", typeof(MeshFilter), typeof(MeshRenderer), typeof(KingBullet));
		crown.GetComponent<MeshRenderer>().sharedMaterial = Mat("king_bullet");
		king.bulletPrefab = crown.GetComponent<KingBullet>();
		res[4] = king;

		Dracula dracula = (Dracula)Enemy("Dracula", typeof(Dracula), false, "idle", "idle1", "idle2", "idle3", "idle4", "death", "escape");
		dracula.sounds = new AudioClip[] { Clip("dracula_0", 1f), Clip("dracula_1", 1f), Clip("dracula_2", 1f), Clip("dracula_3", 1f) };
		dracula.fx = Effect("BatsFX").GetComponent<ParticleEmitter>();
		res[5] = dracula;
		return res;
	}

	// an enemy prefab: its Animation with the clips it plays (none: no Animation), a skinned body,
	// and, for the common enemies, the slow, freeze and poison effects
	static BaseEnemy Enemy(string name, Type type, bool effects, params string[] clips)
	{
		GameObject go = Prefab(name, type);
		BaseEnemy enemy = (BaseEnemy)go.GetComponent(type);
		if (clips.Length > 0) enemy.anim = Anim(go, 0.5f, clips);
		GameObject body = Make("body", go.transform, typeof(SkinnedMeshRenderer));
		enemy.smr = body.GetComponent<SkinnedMeshRenderer>();
		enemy.smr.sharedMaterial = Mat(name);
		enemy.smr.sharedMesh = Quad(16);
		enemy.smrAdd = new SkinnedMeshRenderer[0];
		enemy.deathSound = Clip(name + "_death", 1f);
		enemy.attackSound = Clip(name + "_attack", 0.5f);
		if (effects)
		{
			GameObject slow = Make("slow", go.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Slow));
			slow.GetComponent<MeshRenderer>().sharedMaterial = Mat("slow");
			enemy.slowdownObject = slow;
			enemy.freezeObject = Make("freeze", go.transform, typeof(ParticleSystem));
			enemy.freezeDestroyObject = Make("freezeDestroy", go.transform, typeof(ParticleSystem));
			enemy.poisonObject = Make("poison", go.transform, typeof(ParticleSystem));
		}
		return enemy;
	}

	// the gravestone a gravedigger carries and throws
	static PlateEnemy Plate(GameObject owner)
	{
		GameObject go = Make("plate", owner.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(PlateEnemy));
		go.transform.localPosition = new Vector3(-0.3f, 0.6f, 0);
		go.GetComponent<MeshFilter>().sharedMesh = Quad(4);
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat("plate");
		go.GetComponent<MeshRenderer>().enabled = false;
		PlateEnemy plate = go.GetComponent<PlateEnemy>();
		plate.smrAdd = new SkinnedMeshRenderer[0];
		plate.deathSound = Clip("plate_break", 0.5f);
		return plate;
	}

	static GorillaEnemy Gorilla(string name, bool big)
	{
		string[] clips = big
			? new string[] { "mov", "jump_start", "jump_end", "change", "spc_start", "spc_loop", "at_start", "at_end", "death", "death2", "death_loop" }
			: new string[] { "mov", "jump_start", "jump_end", "change", "at_start", "at_end", "death", "death2", "death_loop" };
		GorillaEnemy gorilla = (GorillaEnemy)Enemy(name, typeof(GorillaEnemy), true, clips);
		gorilla.jumpEndSound = Clip("gorilla_land", 0.5f);
		gorilla.specSound = Clip("gorilla_spc", 0.5f);
		GameObject vine = Make("liana", gorilla.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(Liana));
		vine.GetComponent<MeshRenderer>().sharedMaterial = Mat("liana");
		Liana liana = vine.GetComponent<Liana>();
		liana.isBig = big;
		liana.enabled = false;
		gorilla.liana = liana;
		return gorilla;
	}

	// a particle effect prefab
	static GameObject Effect(string name)
	{
		return Prefab(name, typeof(ParticleEmitter), typeof(PauseParticle));
	}

	static string[] Join(string[] a, params string[] b)
	{
		string[] res = new string[a.Length + b.Length];
		a.CopyTo(res, 0);
		b.CopyTo(res, a.Length);
		return res;
	}

	static string[] Join(string[] a, string[] b, params string[] c)
	{
		return Join(Join(a, b), c);
	}

	// a flat mesh of count vertices with their uv, enough for the uv edits the scripts make
	static Mesh Quad(int count)
	{
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[count];
		Vector2[] uv = new Vector2[count];
		for (int i = 0; i < count; i++)
		{
			float x = (i % 2 == 0) ? -0.5f : 0.5f, y = ((i / 2) % 2 == 0) ? 0f : 1f;
			vertices[i] = new Vector3(x, y, 0);
			uv[i] = new Vector2(x + 0.5f, y);
		}
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = count >= 4 ? new int[] { 0, 2, 3, 3, 1, 0 } : new int[0];
		return mesh;
	}

	// a scene object whose empty fields get Unity's defaults once BuildLevel has set the rest
	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		_waiting.Add(go);
		return go;
	}

	// what Unity's serialization gives a field the scene leaves empty: an empty array, an empty string
	static void Defaults(GameObject go)
	{
		// This walks only the children that GetComponentsInChildren returns, and Unity's
		// GetComponentsInChildren without includeInactive skips inactive objects. Unity's
		// deserialization fills inactive objects as well, so here an inactive child keeps null
		// fields.
		foreach (Component c in go.GetComponentsInChildren<Component>())
		{
			if (!(c is MonoBehaviour)) continue;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields that are null and of array or string type get a value
					// here. Unity's serializer also fills private fields marked SerializeField,
					// gives a null List<T> field an empty list, and gives a null field of a
					// Serializable class a new instance. In this stub those fields stay null.
					if (f.IsInitOnly || !f.IsPublic || f.GetValue(c) != null) continue;
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(c, "");
				}
			}
		}
	}
}
