/*
 * Single-barrel gun whose shots sway side to side around the barrel direction. When the boost is
 * active and not reloading, it also fires a boost bullet.
 */
using UnityEngine;

public class Repeater : WeaponBase
{
	float currentSpread;
	public float spreadStep = 0.1f;
	float currentSpreadDir = 1.0f;
	int boostDir = 1;
	
	protected override void OnStart()
	{
		base.OnStart();
		// Higher levels narrow the sway: level 1 gives 0.3, and level 3 gives 0.1.
		spreadStep = (0.4f - upgradeInfo.currentLevel / 10.0f);
		currentSpread = 0.0f;	
	}
	
	public override void Shoot()
	{
		if(m_bCanShoot && barrell != null && currentAmmoPrefab != null)
		{
			if(muzzleEffect)
			{
				muzzleEffect.Play();
			}
				
			PlaySound();
	
			ProjectileBase bullet = CreateBullet(false);
			InitBullet(bullet, damagePerBullet, barrell.transform);
			
			
			
			// The direction flips only while the spread is off centre, so successive shots go +s,
			// 0, -s, 0, +s and so on.
			if(Mathf.Abs(currentSpread) > 0)
			{
				currentSpreadDir *= -1;
			}
			
			currentSpread += (spreadStep * currentSpreadDir);
			
			bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.forward, barrell.transform.forward + barrell.transform.right * currentSpread) * bullet.transform.rotation;
			
			bullet.transform.parent = null;
	
			m_fCoolDownTimer = 60 / currentFirerate;
			m_bCanShoot = false;
			
			bullet.Invoke("FixedUpdate", 0.0f);
		}
		
		if(weaponBoost.isActive && !weaponBoost.reloading)
		{	
			ProjectileBase boostBullet = CreateBullet(true);
			InitBullet(boostBullet, weaponBoost.damage, barrell.transform);
			
			boostBullet.transform.parent = null;
			weaponBoost.Reload();
			boostDir *= -1;
		}
	}
}
