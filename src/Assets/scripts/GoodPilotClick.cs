/*
 * Bonus-priority input element: a press inside the owner's collider, when the game is neither
 * paused nor ended, starts the owner's attack and removes this component, so it triggers only
 * once.
 */
using UnityEngine;

public class GoodPilotClick : InputElementBase
{
	public GoodPilotBase owner;

	public override PRIORITY priority { get { return PRIORITY.BONUS; } }
	
	public override InputElementBase Press (Vector2 position)
	{
		if (base.Press(position) == null || GameLogic.isPause || GameLogic.isEnd)
			return null;
		
		if (HitTest(position)) {
			Activate();
			return this;
		}
		
		return null;
	}
	
	protected bool HitTest (Vector2 position)
	{
		return owner.GetCollider().IsIn(position);
	}
	
	protected virtual void Activate ()
	{
		owner.StartAttack();
		Destroy(this);
	}
}
