/*
 * Plant with all five PlantParameter values zero and only BasePlant behavior.
 */
using UnityEngine;

public class Eggplant : BasePlant
{
	public override void Init() {
		this.param = new PlantParameter(0, 0, 0, 0, 0);
		base.Init();
	}
}
