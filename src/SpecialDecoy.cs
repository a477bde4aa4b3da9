/*
 * Special weapon that keeps its Decoy component disabled until the countdown ends. It then plays
 * the activation sound, enables the decoy and disables itself.
 */
using UnityEngine;

public class SpecialDecoy : SpecialWeapon
{
	public string activateSoundID = string.Empty;

	Decoy decoyShip;
	
	protected override void OnActivate()
	{
		soundInstance = SoundManager.singleton.Play(activateSoundID, transform.position);
		
		decoyShip.enabled = true;
		base.OnActivate();
		enabled = false;
	}
	
	protected override void OnStart()
	{
		decoyShip = GetComponent<Decoy>();
		decoyShip.enabled = false;
		base.OnStart();
	}
}
