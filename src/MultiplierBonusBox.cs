/*
 * Runs the base pickup first, then calls AddMultiplier on the session.
 */
using UnityEngine;

public class MultiplierBonusBox : BonusBox
{	
	public override void OnBonus()
	{
		base.OnBonus();
		SessionManager.Instance.AddMultiplier();
	}
}
