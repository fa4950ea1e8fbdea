/*
 * Create builds a floating text under the Enemies transform. Update pops it in over 0.3 s, lets it
 * drift up and right until 2.7 s, then pops it out, and destroys it after 3 s.
 */
using UnityEngine;

public class PointText : MonoBehaviour {
	float _time;
	public static PointText Create( Vector3 position, string text ){
		GameObject go = new GameObject("PointText");
		// Starts at zero scale, so nothing shows before the first Update sizes it.
		go.transform.localScale = Vector3.zero;
		position.z = -8.1F;
		go.transform.position = position;
		go.transform.parent = Enemies.GetTransform();
		IF_Text ift = go.AddComponent<IF_Text>();
		ift.text = text;
		ift.anchor = IF_ANCHOR.LowerCenter;
		ift.align = IF_ANCHOR.LowerCenter;
		ift.material = Prefabs.textMaterial;
		ift.color = Color.white;
		ift.whiteAsia = true;
		ift.Init( Vector2.zero, Vector2.zero, 0 );
		ift.scale = 3;
		ift.isBig = true;
		ift.SetText( text );
		return go.AddComponent<PointText>();
	}
	
	public void Update(){
		float scale = 0;
		_time += Time.deltaTime;
		if( _time > 3 ){
			Destroy( gameObject );
		} else if( _time > 2.7F ){
			scale = 3 - _time;
			// The pop curve maps 0.3 s onto s from -1 to 0.3, then (1 - s²)/0.91. For example, t=0
			// gives 0, and t=0.3 gives (1-0.09)/0.91 = 1, with a peak of about 1.1 near t=0.07.
			scale = 1.3F * scale / 0.3F - 1;
			scale = (1 - scale*scale) / 0.91F;
		} else if( _time > 0.3F ){
			scale = 1;
			transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER*0.5F;
			transform.position += Time.deltaTime*new Vector3(0.1F, 0.5F, 0)*CONST.CELL_RADIUS;
		} else {
			// This is the same curve as the pop-out but run forward. The pop-out feeds 3 - t, so
			// it shrinks back to zero at t=3.
			scale = _time;
			scale = 1.3F * scale / 0.3F - 1;
			scale = (1 - scale*scale) / 0.91F;
		}
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER*0.4F*scale;
	}
}
