/*
 * Spawns an animated explosion and applies splash damage to enemies inside a circle. Show can
 * instantiate a Boom prefab for the visuals, and when splash damage is requested it calls
 * MakeDamage, which hits enemies, counts kills and awards points. Each instance adds itself to the
 * shared list in Awake and removes itself in OnDestroy. After spawning, an instance counts its
 * timer down from maxTime, steps through the width×height frames of its texture, and destroys
 * itself when the timer runs out.
 */
using System.Collections;

using UnityEngine;

public class Boom : MonoBehaviour 
{
	public float radius;
	public float maxTime = 0.75f;
	public int width = 4;
	public int height = 4;
	float _time;
	MeshFilter _meshFilter;

	#region STATIC INTERFACE
	/// <summary>
	/// Shared by every Boom instance; an instance is in this list only between its Awake and its
	/// OnDestroy.
	/// </summary>
	public static ArrayList all = new ArrayList();
	public static void Add(Boom boom)		{all.Add(boom);}
	public static void Remove(Boom boom)	{all.Remove(boom);}
	#endregion

	#region UNITY INTERFACE
	public void Awake() 
	{
		Add(this);
		_meshFilter = GetComponent<MeshFilter>();
	}
	
	public void OnDestroy() {Remove(this);}
	
	public static int MakeDamage(Vector3 pos, float radius, float damage, bool burn) 
	{
		int countKill = 0;
		foreach (BaseEnemy enemy in BaseEnemy.all) 
		{
			var result = enemy.IsCollision(new TorreNor.Circle( (Vector2)pos, radius));
			if (result.isExist && enemy.health > 0 ) 
			{
				enemy.ApplyDamage( damage, burn );
				// Only health strictly below zero counts as a kill, so an enemy left at exactly 0
				// is hit but not counted.
				if (enemy.health < 0) countKill++;
			}
		}
		if (countKill >= 5) {
			APvDZ_Progress.IncParam( ACHIEVEMENT.GODLIKE );
			ComicsText.Appearance( (Vector2)pos, COMICS_TEXT.GODLIKE );
		}
		// The index is capped at 5, so KILL_POINTS needs at least six entries; index 0 is still
		// awarded when nothing dies.
		GameLogic.AddPoints( CONST.KILL_POINTS[ Mathf.Min(countKill, 5) ] );
		return countKill;
	}
	
	public static int Show(Vector3 pos, float radius, float damage, bool splashDamage, int boomId, bool burn) 
	{
		// create visible fx
		if ( boomId >= 0)
		{
			var boom = (Boom)Instantiate( Prefabs.boom[boomId] );
			boom.transform.position = pos;
			boom.transform.parent = Enemies.GetTransform();
			boom.radius = radius;
			// The scale is proportional to the damage radius, so the visual size follows the area
			// that is actually hit.
			boom.transform.localScale = Vector3.one * radius * 2.4F;
		}

		// start damage
		if (splashDamage)
			return MakeDamage( pos, radius, damage, burn);
		
		// Without splash damage, no enemy is touched and the reported kill count is 0.
		return 0;
	}

	public void Start() 
	{
		this._time = maxTime;
		var pos = transform.position;
		pos.z = -8;
		transform.position = pos;
		_SetUV(width * height - 1 );
	}
	
	public void Update() {
		if (GameLogic.isPause) return;
		
		_time -= Time.deltaTime;
		// Remaining time is mapped to a frame index: with maxTime 0.75 and a 4×4 sheet, 0.375
		// seconds left gives (int)(0.5×16) = 8.
		int i = (int)(_time / maxTime * width*height);
		_SetUV( i );
		if (_time <= 0)
			Destroy(gameObject);
	}
	private void _SetUV(int phase) {
		var uv = _meshFilter.mesh.uv;
		var size = new Vector2(1f / width, 1f / height);
		// For frame 8 on a 4×4 sheet, the column offset is 0.25×(4−0−1) = 0.75 and the row offset
		// is 0.25×(8/4) = 0.5.
		var offset = new Vector2(size.x * (width-phase % width-1), size.y * (phase/height) );
		uv[0] = offset + Vector2.right * size.x;
		uv[1] = offset + Vector2.right * size.x + Vector2.up * size.y;
		uv[2] = offset + Vector2.up * size.y;
		uv[3] = offset;
		_meshFilter.mesh.uv = uv;
	}
	#endregion
}
