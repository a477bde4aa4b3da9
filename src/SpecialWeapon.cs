/*
 * Base class for placed special weapons. Once placement ends, activateTimer counts down from
 * timeToActivate, and OnActivate runs once when the timer reaches 0.
 */
using UnityEngine;

public class SpecialWeapon : Buildable
{
	public float timeToActivate;
	
	protected float activateTimer;
	bool isActivated = false;

	private void OnDestroy()
	{
		if(soundInstance != null)
		{
			Destroy(soundInstance.gameObject);
		}
	}

	protected Sound soundInstance;

	protected override void OnStart()
	{
		activateTimer = timeToActivate;
	}	

	protected override void OnUpdate()
	{
		if( currentState == STATE.PLACING_IN )
		{
			return;
		}
		
		if(activateTimer <= 0 &&
			isActivated == false)
		{
			OnActivate();
			isActivated = true;
		}
		else
		{
			// This branch keeps running after activation, so activateTimer goes on falling below
			// 0.
			activateTimer -= Time.deltaTime;
		}
	}
	
	protected virtual void OnActivate()
	{
	}
}
