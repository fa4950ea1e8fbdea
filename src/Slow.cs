/*
 * Show instantiates the slow prefab. The material is treated as a 2×2 atlas and steps through four
 * frames every 0.5 s.
 */
using UnityEngine;

public class Slow : MonoBehaviour {
    public static Slow Show( Vector3 pos ){
		return ((GameObject)Instantiate( Prefabs.slow, pos, Quaternion.identity )).GetComponent<Slow>();
	}
	
	public void Start(){
		renderer.material.mainTextureScale = 0.5F*Vector2.one;
		renderer.material.mainTextureOffset = new Vector2( 0.5F, 0 );
	}
	
	public void Update(){
		float t = Mathf.Repeat( Time.fixedTime, 0.5F );
		int phase = (int)( t / (0.5F) * 4 ); 

		// Phases 0 to 3 give offsets (0.5,0), (0,0), (0.5,0.5) and (0,0.5).
		renderer.material.mainTextureOffset = new Vector2( 1 - (phase%2), (phase/2) ) * 0.5F;
	}
}
