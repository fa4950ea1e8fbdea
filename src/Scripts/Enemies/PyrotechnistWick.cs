/*
 * Lets the player tap a pyrotechnist's wick: a press near it while WickEnabled reports true starts
 * the special death and returns this, otherwise null. Taps are ignored while paused.
 */
using UnityEngine;

public class PyrotechnistWick : InputElementBase
{
    public Pyrotechnist pyrotechnist;

    public override PRIORITY priority
    {
        get
        {
            return PRIORITY.EMENY;
        }
    }

    bool HitTest(Vector2 position)
    {
        if (GameLogic.isPause)
        {
            return false;
        }
        Vector2 offset = new Vector2(transform.position.x, transform.position.y) - position;

        return (offset.sqrMagnitude <= 0.4f * CONST.CELL_RADIUS);
    }

    public override InputElementBase Press(Vector2 position)
    {
        if (HitTest(position) && pyrotechnist.WickEnabled())
        {
            pyrotechnist.StartSpecialDeath();
            return this;
        }
        return null;
    }
}
