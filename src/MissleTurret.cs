/*
 * Turret that fires missiles one row at a time. Each shot launches a projectile from every
 * position in the current row, hides that row and moves on, and the call after the last row shows
 * all rows again instead of firing.
 */
using UnityEngine;

public class MissleTurret : WeaponBase
{

	[System.Serializable]
	public class MissleRow
	{
		public GameObject[] position;
		public GameObject missleRowObject;
	}

	public MissleRow[] misslePositions;
	
	private int currentRow;
	
	protected override void OnStart()
	{
		bulletCountFactor = 3;
		base.OnStart();
	}
	
	public override  void Shoot()
	{
		if(m_bCanShoot)
		{
			if (currentRow < misslePositions.Length) 
			{
				MissleRow currentMissleRow = misslePositions[currentRow];
	
				PlaySound();
				
				foreach(GameObject position in currentMissleRow.position)
				{
					ProjectileBase projectile = CreateBullet(false);
					InitBullet(projectile, damagePerBullet, position.transform);	
				}
				
				// With a single row, currentRow stays 0, so that row fires every time and is never
				// hidden.
				if( misslePositions.Length > 1)
				{	currentRow++;
					currentMissleRow.missleRowObject.SetActive(false);
				}

				// For example, a currentFirerate of 120 sets the timer to 0.5.
				m_fCoolDownTimer = 60 / currentFirerate;
				m_bCanShoot = false;
			} 

			else
			{
				foreach(MissleRow row in misslePositions)
				{
					row.missleRowObject.SetActive(true);
				}
				currentRow = 0;
			}
		}
	}
}
