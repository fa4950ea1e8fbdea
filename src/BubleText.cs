using UnityEngine;

// Speech bubble of a plant or a boss; goes away after its life or on Hide
public class BubleText : MonoBehaviour {
	float _time;
	float _life;
	Mesh _mesh;
	
	public static BubleText Create( Vector3 position, string text, bool right ){
		return Create( position, text, right, 2 );
	}
	
	public static BubleText Create( Vector3 position, string text, bool right, float life ){
		GameObject go = new GameObject("BubleText");
		// Starts at scale 0 and Update grows it, so there is no full-size first frame.
		go.transform.localScale = Vector3.zero;
		// Fixed depth, whatever the speaker's z.
		position.z = -8.2F;
		go.transform.position = position;
		go.transform.parent = Enemies.GetTransform();
		IF_Text ift = go.AddComponent<IF_Text>();
		ift.text = text;
		ift.align = IF_ANCHOR.MiddleCenter;
		ift.material = Prefabs.textMaterial;
		ift.color = Color.black;
		ift.scale = 2;
		ift.Init( Vector2.zero, Vector2.zero, 0 );
		// Half-extents of the bubble are half the text size plus 0.1, e.g. a 4×1 text gives
		// 2.1×0.6.
		Vector2 size = ift.GetSize() * 0.5F + Vector2.one * 0.1F;
		
		// the bubble behind the text, its tail towards the speaker
		GameObject back = new GameObject("Buble");
		back.transform.parent = go.transform;
		back.transform.localPosition = new Vector3( 0, 0, 0.05F );
		// A negative x scale mirrors the bubble, so the tail points the other way.
		back.transform.localScale = new Vector3( right ? 1 : -1, 1, 1 );
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]{ new Vector3(-size.x, -size.y, 0), new Vector3(size.x, -size.y, 0), new Vector3(size.x, size.y, 0), new Vector3(-size.x, size.y, 0) };
		mesh.uv = new Vector2[]{ new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[]{0,3,2, 2,1,0};
		back.AddComponent<MeshFilter>().mesh = mesh;
		back.AddComponent<MeshRenderer>().sharedMaterial = Prefabs.bubleMaterial;
		
		BubleText buble = go.AddComponent<BubleText>();
		buble._life = life;
		buble._mesh = mesh;
		return buble;
	}
	
	public void OnDestroy(){
		// The mesh was made with new Mesh for this bubble only, so it is freed here.
		Destroy( _mesh );
	}
	
	public void Hide(){
		// Hide only shortens the life: the bubble ends 0.3 s from now, so the shrink still plays.
		_life = Mathf.Min( _life, _time + 0.3F );
	}
	
	public void Update(){
		// While paused, a bubble neither ages nor animates.
		if( GameLogic.isPause ) return;
		_time += Time.deltaTime;
		if( _time > _life ){
			Destroy( gameObject );
			return;
		}
		// pops in and out in 0.3 s
		float scale = Mathf.Min( 1, Mathf.Min( _time, _life - _time ) / 0.3F );
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER*0.4F*scale;
	}
}
