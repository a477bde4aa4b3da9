/*
 * Pulse weapon that pushes every enemy within a range measured along the planet surface. It adds a
 * PushEffect to each such enemy or resets the one it already has. Start folds the current
 * upgrade's CoolDown, PushRange and PushForce values into the working values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Push : WeaponBase
{
	private float currentPushRange;
	private float currentPushForce;
	
	public float pushRange = 15.0f;
	public float pushForce = 10.0f;

	private void Start()
	{
		if(upgradeInfo == null)
		{
			upgradeInfo = GetComponent<UpgradeInfo>();
		}
		
		currentFirerate = fireRate;
		
		if(upgradeInfo != null)
		{
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			
			if(upgrade != null)
			{
				foreach(UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values)
				{
					if(value.valueName.CompareTo("CoolDown") == 0)
					{
						// CoolDown lowers the rate: fireRate 30 with CoolDown 5 gives 25, which
						// also becomes originalCoolDown.
						currentFirerate -= value.upgradeValue;
						continue;
					}
					if(value.valueName.CompareTo("PushRange") == 0)
					{
						// Upgrade values add to the inspector base. Without a PushRange entry,
						// currentPushRange stays 0 and no enemy counts as in range.
						currentPushRange = pushRange + value.upgradeValue;
						continue;
					}
					if(value.valueName.CompareTo("PushForce") == 0)
					{
						currentPushForce = pushForce + value.upgradeValue;
						continue;
					}
				}
				
				currentAmmoPrefab = upgrade.upgradeObject.GetComponent<ProjectileBase>();		
			}
		}
		
		originalCoolDown = currentFirerate;
	}
		
	public override void Shoot()
	{
		if(muzzleEffect)
		{
			Instantiate(muzzleEffect, transform.position, Quaternion.identity);
		}
			
		List<AI> enemies = SessionManager.Instance.GetCurrentEnemyList();
		Planet planet = SessionManager.Instance.CurrentPlanet;
		Vector3 planetDir = planet.GetDirectionFromCenter(transform.position);
		int pushed = 0;
		foreach(AI ai in enemies)
		{			
			if(ai == null)
			{
				continue;
			}
			
			Vector3 aiPlanetDir = planet.GetDirectionFromCenter(ai.transform.position);
			// The sphere radius is the shield radius scaled by the planet's x scale, so the
			// distance is compared in world units against currentPushRange.
			float distance = MathTools.DistanceOnSphere(aiPlanetDir, planetDir, planet.GetCurrentShield().radius * planet.transform.localScale.x);
			if(distance < currentPushRange)
			{
				PushEffect effect = ai.gameObject.GetComponent<PushEffect>();
				if(effect == null)
				{
					effect = ai.gameObject.AddComponent<PushEffect>();
				}
				else
				{
					effect.Reset();
				}

				effect.SetPushForce(currentPushForce);
				pushed++;
			}
		}	
	}
}
