/*
 * Base for interface elements placed by position, size and anchor inside their parent. Init lays
 * out the tree top-down: each element computes its center from the parent's center and size and
 * passes it to its children. HitTest checks that center, and Press, ClickEsc and ScrollWheel pass
 * on to children in transform order.
 */
using UnityEngine;

public class IF_ElementSized : InputElementBase
{
	public static float MAGIC_NUMBER = 0.01f;
    public int offset;

    public IF_ANCHOR anchor = IF_ANCHOR.MiddleCenter;

    public Vector2 position = Vector2.zero;
    public Vector2 size = Vector2.zero;
	
	protected Vector2 _center = Vector2.zero;
	
	public Vector2 GetCenter() {
		return _center;
	}
	
    public virtual void Init(Vector2 center, Vector2 size, int depth)
    {
		// Scales in place, so each further Init call scales position and size by MAGIC_NUMBER
		// again.
		position *= MAGIC_NUMBER;
		this.size *= MAGIC_NUMBER;
        // The anchor's byte value gives a column (%3) and row (/3); factor 1, 0 or -1 shifts
        // toward one edge, the middle or the other. Example: value 0, parent width 10, own width
        // 2: x = center.x + 0.5*1*(2-10) = center.x - 4.
        _center.x = center.x +  0.5f * (1 - (byte)anchor % 3) * (this.size.x - size.x) + position.x;
        _center.y = center.y +  0.5f * (1 - (byte)anchor / 3) * (this.size.y - size.y) + position.y;

        foreach (Transform child in transform)
        {
            IF_ElementSized element = child.GetComponent<IF_ElementSized>();
            if (element != null)
            {
                element.Init(_center, this.size, depth - (1 + offset));
            }
        }
    }

	
	
	public override void Awake() {}
	public override void OnDestroy() {}
	
	public override PRIORITY priority
	{
		get {return PRIORITY.INTERFACE;}
	}
	public virtual bool HitTest(Vector2 position)
	{
		Vector2 v = new Vector2(transform.position.x + _center.x, transform.position.y - _center.y) - position;
		return (v.x < size.x * 0.5f && v.x > -size.x * 0.5f && v.y < size.y * 0.5f && v.y > -size.y * 0.5f);
	}
	
	public override InputElementBase Press(Vector2 position)
	{
		foreach(Transform child in transform)
		{
            InputElementBase element = child.GetComponent<IF_ElementSized>();
            if (element != null)
			{
                element = element.Press(position);
                if (element != null)
                {
                    return element;
                }
			}
		}
		return null;
	}
	
	public virtual void ClickEsc()
	{
		foreach(Transform child in transform)
		{
			InputElementBase element = child.GetComponent<IF_ElementSized>();
			if (element != null && element is IF_ElementSized)
			{
				((IF_ElementSized)element).ClickEsc();
			}
		}
	}
	
	public virtual void ScrollWheel(float scrollWheel)
	{
		foreach(Transform child in transform)
		{
			InputElementBase element = child.GetComponent<IF_ElementSized>();
			if (element != null && element is IF_ElementSized)
			{
				((IF_ElementSized)element).ScrollWheel(scrollWheel);
			}
		}
	}
}
