/*
 * Supply box bonus that spawns a Bonus from bonusPrefab only while the game is still running, then
 * always plays an effect and destroys its parent object.
 */
using UnityEngine;

public class Aerobox : AeroBase
{

	public Bonus bonusPrefab;
	protected override void Activate (bool notGameOver)
	{
		if (notGameOver)
		{
			Bonus bonus = (Bonus)Instantiate(bonusPrefab);
			// The bonus is placed 0.2 further along z than the box.
			bonus.transform.position = transform.position + 0.2f * Vector3.forward;
			bonus.transform.parent = transform.parent.parent;		
		
		}	
		GameObject go = (GameObject)Instantiate(Prefabs.fertelizerEffect[3]);
        go.transform.parent = transform.parent.parent;
        go.transform.position = transform.position;
		Destroy (transform.parent.gameObject);
	}
}
