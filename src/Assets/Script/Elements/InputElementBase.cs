/*
 * Base for pointer-input elements. Each instance adds itself to the static list on Awake and
 * leaves it on destroy, and InputManager polls that list on press. Press returns the element
 * itself while it is enabled and active. Release, disable and destroy call Reset, which drops
 * InputManager's latch if this element holds it.
 */
using System.Collections;
using UnityEngine;

public class InputElementBase : MonoBehaviour
{
	public static ArrayList all = new ArrayList();
	public static void Add(InputElementBase inputElement) { all.Add(inputElement); }
	public static void Remove(InputElementBase inputElement) { all.Remove(inputElement); }

	public virtual void Awake()
	{
		Add(this);
	}

	public virtual void OnDestroy()
	{
		Remove(this);
		Reset();
	}

	public virtual PRIORITY priority { get { return PRIORITY.NO; } }

	protected virtual bool CanProcess() { return enabled && gameObject.active; }

	public virtual InputElementBase Press( Vector2 position) { return CanProcess() ? this : null; }

	public virtual bool Move( Vector2 position ) { return CanProcess(); }

	public virtual bool Stay( Vector2 position ) { return CanProcess(); }

	public virtual void Release( Vector2 position, Vector2 speed ) { Reset(); }

	public virtual void Reset() { InputManager.Reset(this); }

	public virtual void OnDisable() { Reset(); }
}
