using UnityEngine;

// Comics word (KABOOM, POW...) popping up on the board and fading away
public class ComicsText : MonoBehaviour 
{
	public int width = 4;
	public int height = 4;
	public float maxTime = 1.2f;
	float _time;
	Vector3 _scale;

	// id picks the word's cell in the prefab's texture, angle tilts it
	public static ComicsText Appearance( Vector2 position, COMICS_TEXT id ) { return Appearance( position, id, 0f ); }
	
	public static ComicsText Appearance( Vector2 position, COMICS_TEXT id, float angle ) 
	{
		if ( Prefabs.comicsTextPrefab == null ) return null;
		ComicsText text = (ComicsText)Instantiate( Prefabs.comicsTextPrefab );
		text.transform.parent = Enemies.GetTransform();
		text.transform.position = new Vector3( position.x, position.y, -8.3f );
		text.transform.rotation = Quaternion.Euler( 0, 0, angle );
		text.renderer.material.mainTextureScale = new Vector2( 1f / text.width, 1f / text.height );
		text.renderer.material.mainTextureOffset = new Vector2( (int)id % text.width * 1f / text.width, 1f - ((int)id / text.width + 1) * 1f / text.height );
		return text;
	}

	public void Start() 
	{
		_scale = transform.localScale;
		_time = 0;
	}
	
	public void Update() 
	{
		if (GameLogic.isPause) return;
		_time += Time.deltaTime;
		if (_time >= maxTime) 
		{
			Destroy(gameObject);
			return;
		}
		// pops in over the first quarter, fades out over the second half
		float t = _time / maxTime;
		transform.localScale = _scale * Mathf.Min( 1f, 4f * t );
		Color color = renderer.material.color;
		color.a = Mathf.Min( 1f, 2f - 2f * t );
		renderer.material.color = color;
	}
}
