/*
 * Spawns the decoy prefab at this box's position and rotation, then runs the base pickup.
 */
using UnityEngine;

public class DecoyBonusBox : BonusBox
{
	public GameObject decoyPrefab = null;

	public override void OnBonus()
	{
		GameObject go = (GameObject)Instantiate(decoyPrefab);
		go.transform.position = transform.position;
		go.transform.rotation = base.transform.rotation;

		base.OnBonus();

    }
}
