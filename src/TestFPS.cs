/*
 * Switches which of the two objects in g is active, once on wake and again on each new touch.
 */
using UnityEngine;

public class TestFPS : MonoBehaviour {
	public GameObject []g;
	public int cur;
	
	public void Awake(){
		Switch();
	}
	
	public void Update(){
		for( int i = 0; i < Input.touchCount; i++ ){
			if( Input.touches[i].phase == TouchPhase.Began ){
				Switch();
			}
		}
		
	}
	
	void Switch(){
		g[cur].SetActiveRecursively(true);
		// After the swap, cur points at the object just deactivated.
		cur = 1 - cur;
		g[cur].SetActiveRecursively(false);
	}
}
