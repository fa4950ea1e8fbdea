/*
 * A jumping carrot that walks in backwards; its StartAttack turns it around and shows a box
 * holding a reward rolled by ChooseBoxType. Static state shared by all boxes tracks the live
 * boxes, the rewards reached and a gadget chance that grows after each roll that gives no gadget.
 * Reset restores that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CarrotBox : JumpEnemy {
	public GameObject glow;
	public MeshFilter box;
	

	public static List<CARROT_BOX_TYPE> takenBox = new List<CARROT_BOX_TYPE>();
	public static List<CarrotBox> all = new List<CarrotBox>();



	public override void Init() {
		base.Init();
		
		_healthMax = _health = 10.5f;

		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];

		// Clip 6 is the forward version of clip 2 (see PlayAnim), so it gets the same random
		// duration range.
		animLength[6] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;
		anim[_animName[6]].speed = anim[_animName[6]].length / animLength[6];

		_back = true;

		glow.SetActiveRecursively(false);
	}
	
	public override TorreNor.Box _GetCollider() {
		return new TorreNor.Box(new Vector2(transform.position.x - 0.4f*CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.2f*CONST.CELL_RADIUS, transform.position.y + 1.2f*CONST.CELL_RADIUS));
	}
	
	protected override bool CanAttack() {
		return _nextNode == Node.endNodes[2];
	}
	
	protected override void ChangeState() {
		if (smr == null)
			return;
		
		Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
		Vector2[] uv = mesh.uv;
		// The first eight UV entries get a 0.25 x shift and the rest get the carrot offset, so the
		// two parts of the mesh change differently.
		for (int i = 0; i < uv.Length; i++) {
			if (i > 7)
				uv[i] += new Vector2(0.497f, -0.069f);
			else
				uv[i] += Vector2.right * 0.25f;
		}
		mesh.uv = uv;
		
		smr.sharedMesh = mesh;
	}
	
	public override bool CanEat() {
		return false;
	}

	public override bool PumpkinCollide(Node node) {
		return false;
	}

	protected override void StartAttack() {
		// _back false switches PlayAnim to the forward clips, and the negated x scale mirrors the
		// model.
		_back = false;

		_phase = JUMP_ENEMY_PHASE.MOVE_IN_CELL;

		Vector3 localScale = transform.localScale;
		localScale.x *= -1f;
		transform.localScale = localScale;

		_currentNode = _nextNode;

		NextPhase(false);


		boxType = ChooseBoxType();

		// MeshFilter.mesh returns this filter's own copy, so the UV edits affect only this box.
		// Only its first four UVs move, by whole tile units; NO and COINS leave them as they are.
		Mesh mesh = box.mesh;
		Vector2[] uv = mesh.uv;

		Debug.Log(boxType);

		if (boxType == CARROT_BOX_TYPE.NO) {
		}
		else
		if (boxType >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER) {
			for (int i = 0; i < 4; i++)
				uv[i] += new Vector2(1f, 1f);

			glow.SetActiveRecursively(true);
		}
		else
		switch (boxType) {
		case CARROT_BOX_TYPE.SPEC_FIRS_AID :
			for (int i = 0; i < 4; i++)
				uv[i] += new Vector2(2f, 1f);
			break;
		
		case CARROT_BOX_TYPE.SPEC_UNTOUCHABLE:
			for (int i = 0; i < 4; i++)
				uv[i] += new Vector2(0f, 1f);
			break;
			
		case CARROT_BOX_TYPE.SPEC_ANNIHILATION :
			for (int i = 0; i < 4; i++)
				uv[i] += new Vector2(3f, 1f);
			break;
		}

		mesh.uv = uv;
		box.mesh = mesh;
	}

	protected override float PlayAnim(int anim, float time, bool blend) {
		// Facing forward, clips 2 to 5 map to 6 to 9; clip 3, for example, plays as 7.
		if (!_back && anim >= 2 && anim <= 5)
			anim += 4;

		return base.PlayAnim(anim, time, blend);
	}

	protected override void StartDeath(bool burn) {
		base.StartDeath(false);

		// Only a turned box spawns the effect, placed at the box with z = -7.
		if (!_back) {
			GameObject obj = (GameObject)Instantiate(Prefabs.fertelizerEffect[3]);

			Vector3 v = box.transform.position;
			v.z = -7f;

			obj.transform.position = v;
		}

		glow.SetActiveRecursively(false);
	}

	CARROT_BOX_TYPE boxType = CARROT_BOX_TYPE.NO;




	public override void Awake() {
		base.Awake();

		all.Add(this);
	}

	public override void OnDestroy() {
		base.OnDestroy();

		all.Remove(this);
	}




	static float _gadgetChance = 0.2f;
	static int _gadgetCount = 2;

	public static void Reset() {
		takenBox.Clear();
		_gadgetChance = 0.2f;
		// At most two gadget boxes, fewer if Upgrade.CountGadgetNotTaken reports fewer.
		_gadgetCount = Mathf.Min(2, Upgrade.CountGadgetNotTaken());
	}

	static CARROT_BOX_TYPE ChooseBoxType() {
		CARROT_BOX_TYPE result = CARROT_BOX_TYPE.NO;

		float gadgetChance = _gadgetChance;

		// No gadget if all are taken, the budget is spent, or a live box already holds one.
		if (Upgrade.AllGadgetTaken() || _gadgetCount <= 0)
			gadgetChance = 0f;
		else
			foreach (CarrotBox cb in all)
				if (cb.boxType >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER) {
					gadgetChance = 0f;
					break;
				}

		// With gadgetChance 0.2, r spans [0, 1): coins 30%, special 50%, gadget 20%.
		float r = Random.value * (gadgetChance + 0.3f + 0.5f);

		if (r < 0.3f) {
			result = CARROT_BOX_TYPE.COINS;
			// Each roll that gives no gadget raises the chance by 37%: 0.2, 0.274, 0.375 and so
			// on.
			_gadgetChance *= 1.37f;
		} else if (r < 0.8f) {
			float r2 = Random.value * (CONST.CHANCE_SPEC_FIRS_AID[GameLogic.curentLocationNumber] + CONST.CHANCE_SPEC_UNTOUCHABLE[GameLogic.curentLocationNumber] + CONST.CHANCE_SPEC_ANNIHILATION[GameLogic.curentLocationNumber]);
			
			if (r2 < CONST.CHANCE_SPEC_FIRS_AID[GameLogic.curentLocationNumber])
				result = CARROT_BOX_TYPE.SPEC_FIRS_AID;
			else
			if (r2 < CONST.CHANCE_SPEC_FIRS_AID[GameLogic.curentLocationNumber] + CONST.CHANCE_SPEC_UNTOUCHABLE[GameLogic.curentLocationNumber])
				result = CARROT_BOX_TYPE.SPEC_UNTOUCHABLE;
			else
				result = CARROT_BOX_TYPE.SPEC_ANNIHILATION;

			_gadgetChance *= 1.37f;
		} else {
			float[] chance = new float[] { 
				CONST.CHANCE_GADGET_SUNFLOWER[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_TOMATO[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_CORN[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_PEAS[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_CUCUMBER[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_PUMPKIN[GameLogic.curentLocationNumber],
				CONST.CHANCE_GADGET_PEPPER[GameLogic.curentLocationNumber]
			};
				
			// Index i serves both as an UPGRADE_ENTITY and as an offset from UPGRADE_SUNFLOWER, so
			// the weight order must match both enums.
			for (int i = 0; i < chance.Length; i++)
				if (Upgrade.IsGadget((UPGRADE_ENTITY)i))
					chance[i] = 0f;
				
			foreach (CARROT_BOX_TYPE cbt in takenBox)
				if (cbt >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER && cbt <= CARROT_BOX_TYPE.UPGRADE_PEPPER)
					chance[(int)cbt - (int)CARROT_BOX_TYPE.UPGRADE_SUNFLOWER] = 0f;
				
			// Weighted pick over the remaining weights. If all are zero, r3 is 0, no s exceeds it,
			// and the result falls back to COINS.
			float r3 = Random.value * chance.Sum();
				
			float s = 0f;
			for (int i = 0; i < chance.Length; i++) {
				s += chance[i];
				if (r3 < s) {
						result = (CARROT_BOX_TYPE)i + (int)CARROT_BOX_TYPE.UPGRADE_SUNFLOWER;
					break;
				}
			}
				
			if (result == CARROT_BOX_TYPE.NO)
				result = CARROT_BOX_TYPE.COINS;

			_gadgetChance = 0.2f;
		}

		return result;
	}

	public void Reach() {
		takenBox.Add(boxType);

		// Only gadget boxes that are reached spend the budget that ChooseBoxType checks.
		if (boxType >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER)
			_gadgetCount--;
	}
}
