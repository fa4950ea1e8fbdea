/*
 * Tappable bonus drop kept in the static list all from Awake until OnDestroy. A press inside the
 * tap radius calls Activate(true), and while the game has ended Update calls Activate(false)
 * instead. When the last one is destroyed, all bonuses are used up and no Bonus object remains, it
 * ends the game with GameOver(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TorreNor;

public class AeroBase : InputElementBase
{
	public static ArrayList all = new ArrayList();
	public static void Add(AeroBase aeroBase)
	{
		all.Add(aeroBase);
	}
	public static void Remove(AeroBase aeroBase)
	{
		all.Remove(aeroBase);
	}


	public override PRIORITY priority{
		get{ return PRIORITY.BONUS; }
	}

	public override InputElementBase Press (Vector2 position)
	{
		// Presses the base class rejects, or presses during pause, are ignored.
		if(base.Press(position) == null || GameLogic.isPause){
			return null;
		}
		if(HitTest(position)){
			Activate();
			return this;
		}

		return null;
	}

	protected bool HitTest(Vector2 position)
	{
		// Compares squared distances, so no square root is needed; the radius is
		// AERO_BONUS_TAP_RADIUS cells.
		return (new Vector2(position.x - transform.position.x, position.y - transform.position.y).sqrMagnitude <= CONST.AERO_BONUS_TAP_RADIUS* CONST.CELL_RADIUS * CONST.AERO_BONUS_TAP_RADIUS * CONST.CELL_RADIUS);
	}

	protected void Activate (){
		Activate(true);
	}
	protected virtual void Activate (bool notGameOver){}

	public override void Awake ()
	{
		base.Awake ();
		Add(this);
	}
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		Remove(this);
		// Game over needs a nonzero bonus total, an empty list, bonuses counted up to that total
		// and no Bonus left on the field.
		if(GameLogic.bonusChanses.totalCount > 0){
			if(all.Count <= 0){
				if(Bonuses.count >= GameLogic.bonusChanses.totalCount && Bonus.all.Count == 0){
					GameLogic.GameOver (true);
				}
			}
		}
	}

	public void Update(){
		if(GameLogic.isEnd){
			Activate(false);
		}
	}
}
