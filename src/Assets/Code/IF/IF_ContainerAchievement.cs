/*
 * Builds and scrolls a vertical list of achievement rows. Init clones the first row once per
 * CONST.ACHIEVEMENT_ORDER entry. Update applies the decaying scroll speed, clamps offsetList and
 * restacks the rows, giving expanded rows extra height. Press, Move and Release share
 * _oldPosition, _wasMove and _isScrolling to tell a tap, a list drag and a scroller drag apart,
 * and a tap expands one row at a time, tracked in _opened.
 */
using UnityEngine;

public class IF_ContainerAchievement : IF_Container
{
	public int clck = -1;
	
	public IF_ButtonAchievement[] list;
	public Transform pos;
	private IF_ElementSized _scroller;
	public float offsetList;
	
	public override void Init (Vector2 center, Vector2 size, int depth)
	{
		// The serialized first entry is the template; clones are made before base.Init so they are
		// already children when it runs.
		IF_ButtonAchievement firstButton = list[0];
		list = new IF_ButtonAchievement[CONST.ACHIEVEMENT_ORDER.Length];
		list[0] = firstButton;
		list[0].index = 0;
		for (int i = 1; i < CONST.ACHIEVEMENT_ORDER.Length; ++i)
		{
			list[i] = (IF_ButtonAchievement)Instantiate(firstButton);
			list[i].transform.parent = transform;
			list[i].index = CONST.ACHIEVEMENT_ORDER[i];
		}
		base.Init (center, size, depth);
		_scroller = pos.GetComponent<IF_ElementSized>();
	}
	
	public void Update()
	{
		_speed *= 0.95f;
		offsetList += _speed * Time.deltaTime;
		// With 10 rows and none open, min = -(7.92 + 0.84 - 3.34) = -5.42; an open row adds 0.56,
		// the same extra height each expanded row gets below.
		float min = -(0.88f * (list.Length - 1) + (_opened != null ? 1.40f : 0.84f) - 3.34f);
		offsetList = Mathf.Clamp( offsetList, min, 0.0f );
		// Maps offsetList from the range 0..min onto a scroller position of 0..-2.22.
		pos.localPosition = -2.22f * offsetList / min * Vector3.up;
		float cur = offsetList;
		for( int i=0; i<CONST.ACHIEVEMENT_ORDER.Length; i++ )
		{
			list[i].transform.localPosition = - Vector3.up * cur;
			cur += 0.88f + list[i].isSmall * 0.56f;
		}
	}
	
	private bool _isScrolling;
	private float _speed;
	private bool _wasMove;
	private IF_ButtonAchievement _opened;
	
	private Vector2 _oldPosition = Vector2.zero;
	
	public override InputElementBase Press( Vector2 position )
	{
		_isScrolling = false;
		if( HitTest( position ) )
		{
			foreach( Transform child in transform )
			{
				InputElementBase element = child.GetComponent< InputElementBase >();
				if( element != null )
				{
					element = ((IF_ButtonAchievement)element).PressIn( position );
					if( element != null ) return element;
				}
			}
			_oldPosition = position;
			_wasMove = false;
			_speed = 0.0f;
			return this;
		}
		else if( _scroller.HitTest( position ) )
		{
			_isScrolling = true;
			_speed = 0.0f;
			return this;
		}
		return null;
	}
	
	public override bool Move( Vector2 position )
	{
		if( CanProcess() )
		{
			if( _isScrolling )
			{
				// Inverse of the mapping in Update: the pointer's distance from the scroller
				// center sets offsetList directly.
				float delta = - _scroller.GetCenter().y - position.y;
				float min = -(0.88f * (list.Length - 1) + (_opened != null ? 1.40f : 0.84f) - 3.34f);
				offsetList =  min / 2.22f * delta;
			}
			else
			{
				// A drag starts only after 0.05 of vertical travel, so small jitter still counts
				// as a tap.
				if( _wasMove || Mathf.Abs( (_oldPosition - position).y ) > 0.05f)
				{
					offsetList += _oldPosition.y - position.y;
					_oldPosition = position;
					_wasMove = true;
				}
			}
			return true;
		}
		return false;
	}

	public IF_ButtonAchievement currentOpen
	{
		get{return _opened;}
	}
	
	public override void Release( Vector2 position, Vector2 speed )
	{
		if( _isScrolling )
		{
			
		}
		else if( !_wasMove )
		{
			IF_ButtonAchievement b = (IF_ButtonAchievement)base.Press( _oldPosition );
			if( b != null )
			{
				b.Release( _oldPosition, Vector2.zero );
				if( _opened != null && _opened != b && _opened.isSmall > 0.5f )
					_opened.Click();
				if( b.isSmall > 0.5f )
				{
					_opened = b;
					Update();
					// Update runs first so positions reflect the new layout; the list is then
					// shifted so the opened row's top stays at or below 0 and its bottom at or
					// above -3.34.
					if( _opened.transform.position.y > 0.0f )
						offsetList += _opened.transform.position.y;
					else if( _opened.transform.position.y - _opened.size.y + 3.34f < 0.0f )
						offsetList += _opened.transform.position.y - _opened.size.y + 3.34f;
				}
				else _opened = null;
			}
		}
		else
		{
			_speed = - speed.y;
		}
		base.Release( position, speed );
	}
	
	public void OnEnable()
	{
		_speed = 0.0f;
		offsetList = 0.0f;
		_opened = null;
		for( int i=0; i < list.Length; i++) 
		{
			if( list[i].isSmall > 0.5f )
				list[i].Click();
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		clck = -1;
	}
	
	public override void ScrollWheel (float scrollWheel)
	{
		_speed += scrollWheel * 5.0f;
	}
}
