/*
 * Refills health and shield when either is below its maximum, otherwise awards 50 score; the base
 * pickup always runs afterwards.
 */
using UnityEngine;

public class HealthBonusBox : BonusBox
{
	public override void OnBonus()
	{
		Stats stats = SessionManager.Instance.PlayerShip.GetComponent<Stats>();
		
		if (stats != null && (stats.health < stats.GetMaxHealth() || stats.shield < stats.GetMaxShieldValue()))
		{
			stats.ResetHealth();
			stats.ResetShield();
		}
		else
		{
			SessionManager.Instance.AddScore(50);
		}
		
		base.OnBonus();
	}
}
