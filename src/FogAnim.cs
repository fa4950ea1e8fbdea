using UnityEngine;

// Fog over the board: the level's FOG section turns it on, it drifts slowly
public class FogAnim : MonoBehaviour
{
	public Vector2 speed = new Vector2( 0.02f, 0.005f);
	
	/// <summary>
	/// Any fog value above zero shows the fog and its children.
	/// </summary>
	public void Show( int fog)
	{
		gameObject.SetActiveRecursively( fog > 0);
	}
	
	public void Update()
	{
		// Also still during START_LEVEL and PAUSE.
		if( GameLogic.isPause) return;
		renderer.material.mainTextureOffset += speed * Time.deltaTime;
	}
}
