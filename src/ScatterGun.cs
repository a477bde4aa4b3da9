/*
 * Shotgun-style weapon that fires a fan of bullets in one shot. The fan is three base bullets plus
 * two more per upgrade level, each turned sideways from the barrel by a fixed fraction of its
 * right vector.
 */
using UnityEngine;

public class ScatterGun :WeaponBase
{
	Ship ownerShip;
	protected override void OnStart()
	{
		base.OnStart();
		if(upgradeInfo != null)
		{
			// Level 0 with an UpgradeInfo gives a factor of 0; without an UpgradeInfo the factor
			// is 6.
			bulletCountFactor = 6 * upgradeInfo.currentLevel;
		}
		else
		{
			bulletCountFactor = 6;
		}
	}
	
	public override void Shoot()
	{
		if(ownerShip == null)
		{
			// The owner's Ship is looked up on the first shot and kept after that.
			ownerShip = owner.GetComponent<Ship>();
		}
		
		if(m_bCanShoot && currentAmmoPrefab != null)
		{
			bool withBoost = weaponBoost.isActive;
			PlaySound();

			ProjectileBase bullet = CreateBullet(withBoost);
			ProjectileBase bullet2 = CreateBullet(withBoost);
			ProjectileBase bullet3 = CreateBullet(withBoost);

			InitBullet(bullet, damagePerBullet, barrell.transform);
			InitBullet(bullet2, damagePerBullet, barrell.transform);
			InitBullet(bullet3, damagePerBullet, barrell.transform);

			if(bullet != null)
			{
				bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.forward, barrell.transform.forward) * bullet.transform.rotation;
			}
			
			if(bullet2 != null)
			{
				// Adding right/8 to forward tilts the bullet about 7 degrees to the right, and
				// bullet3 mirrors it to the left.
				bullet2.transform.rotation = Quaternion.FromToRotation(bullet2.transform.forward, barrell.transform.forward + barrell.transform.right / 8) * bullet2.transform.rotation;
			}
			
			if(bullet3 != null)
			{
				bullet3.transform.rotation = Quaternion.FromToRotation(bullet3.transform.forward, barrell.transform.forward - barrell.transform.right / 8) * bullet3.transform.rotation;
			}
			
			if(upgradeInfo.currentLevel > 0)
			{
				// Each level adds a wider pair, with index i using right/(5-i). Level 2 fires 7
				// bullets, with extra pairs at right/5 and right/4.
				for(int i =0; i < upgradeInfo.currentLevel; i++)
				{
					ProjectileBase bulletA = CreateBullet(withBoost);
					ProjectileBase bulletB = CreateBullet(withBoost);
				
					InitBullet(bulletA, damagePerBullet, barrell.transform);
					InitBullet(bulletB, damagePerBullet, barrell.transform);

					bulletA.transform.rotation = Quaternion.FromToRotation(bulletA.transform.forward, barrell.transform.forward - barrell.transform.right / (6 - (1 + i))) * bulletA.transform.rotation;
					bulletB.transform.rotation = Quaternion.FromToRotation(bulletB.transform.forward, barrell.transform.forward + barrell.transform.right / (6 - (1 + i))) * bulletB.transform.rotation;
				}
			}
	
			m_fCoolDownTimer = 60 / currentFirerate;
			m_bCanShoot = false;
		}
	}
}
