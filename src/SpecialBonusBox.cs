/*
 * Gives the player its special weapon only if none is held, then destroys itself instead of
 * running the base OnBonus.
 */
using UnityEngine;

public class SpecialBonusBox : BonusBox
{
	public SpecialWeapon specialWeaponObject = null;
    public int scoreOnCollect = 50;
	
	public override void OnBonus()
	{
		PlayerShip player = SessionManager.Instance.PlayerShip;

        if (player && player.specialWeapon == null)
        {
            player.specialWeapon = specialWeaponObject;
        }

		Destroy(this.gameObject);
	}
}
