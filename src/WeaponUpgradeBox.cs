/*
 * Runs the base pickup, then upgrades the ammo of the player's main weapon.
 */
using UnityEngine;

public class WeaponUpgradeBox : BonusBox
{
	public override void OnBonus()
	{				
		base.OnBonus();
		
		SessionManager.Instance.PlayerShip.mainWeapon.UpgradeAmmos();
	}
}
