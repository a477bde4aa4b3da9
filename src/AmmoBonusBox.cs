/*
 * Looks up the player ship, then runs the base pickup behaviour.
 */
using UnityEngine;

public class AmmoBonusBox : BonusBox
{
	public override void OnBonus()
	{
		Ship ship = SessionManager.Instance.PlayerShip;
		
		if (ship != null)
		{
		}
		
		base.OnBonus();
	}
}
