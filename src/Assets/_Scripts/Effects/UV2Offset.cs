/*
 * Scrolls a material's main texture offset by speed once every count+1 fixed steps, wrapping y
 * below zero to 0.66666 and x above one back by one.
 */
using UnityEngine;

public class UV2Offset : MonoBehaviour {
	
	private int _frame;
	public Material mat;
	public Vector2 speed = Vector2.zero;
	public int count = 10;
	private Vector2 _offset = Vector2.zero;
	
	public void Start()
	{
		this._offset = mat.mainTextureOffset;
	}
	
	public void FixedUpdate ()
	{
		if( (_frame+=1) > count ) {
				_frame = 0;
				this._offset += this.speed;
			if( this._offset.y < 0f )
				this._offset.y = 0.66666f;
			if( this._offset.x > 1f )
				this._offset.x -= 1f;
			mat.mainTextureOffset = this._offset;
		}
	}

}
