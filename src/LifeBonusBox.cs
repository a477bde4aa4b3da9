/*
 * Plays the pickup sound, adds a player life and deactivates itself, without calling the base
 * OnBonus.
 */
using UnityEngine;

public class LifeBonusBox : BonusBox
{
	public override void OnBonus()
	{
        SoundManager.singleton.Play(onPickupSFXID, transform.position);
		SessionManager.Instance.PlayerShip.AddLife();
		CachedGameObject.SetActive(false);
	}
}
