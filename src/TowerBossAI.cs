/*
 * Drives a tower boss that heads for the planet's shield generator, or the colony if there is
 * none, and fires its beam weapon once within 2 units on the shield sphere. In OnMove, two weapon
 * pairs alternate, or four lasers fire while stopShooting is set. The private methods switch these
 * modes: they stop and restart shooting, cycle the weapon pair, flip the rotation direction and
 * stun nearby ships. Death stops movement and the beam, plays the death animation, then waits
 * before base handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TowerBossAI : AI {
	public Animator animator;
	public float timeToChangeWeaponPair = 5.0f;
	public float changeWeaponPairTimer = 0.0f;
	public bool isChangingWeaponPair = false;
	public GameObject[] weaponPairs;
	public ParticleSystem pushEffect;
	public ProjectileBase[] laserProjectile;

	private int currentWeaponPair;
	private bool stopShooting = false;
	private List<WeaponBase> laserWeapons = new List<WeaponBase>();
	private Sound loadingSound;
	private BeamerWeapon mainWeapon;

	protected override void OnStart()
	{
		base.OnStart ();

		// The damage row is keyed by object name plus laser level; without a matching row, the
		// projectiles keep their own damage.
		GoogleFu.EnemyWeaponStatsRow enemyLaserRow = GoogleFu.EnemyWeaponStats.Instance.GetRow(name + "_Laser_Level" + aiLevel);
		foreach(ProjectileBase bullet in laserProjectile)
		{
		
			if(enemyLaserRow != null)
			{
				bullet.defaultDamage = enemyLaserRow._DMG;
			}
		}

		mainWeapon = (BeamerWeapon)GetWeaponOfType(typeof(BeamerWeapon));

		foreach(WeaponBase weapon in weapons)
		{
			// Exact type comparison, so only weapons whose runtime type is EnemyLaser are
			// collected, not derived types.
			if(weapon.GetType() == typeof(EnemyLaser))
				laserWeapons.Add(weapon);
		}	
	}

	protected override void OnApproach()
	{
		base.OnApproach();
		if(!SingletonMonoBehaviour<SoundManager>.singleton.IsMusicPlaying("BossFight"))
			SingletonMonoBehaviour<SoundManager>.singleton.PlayFromPlayList("BossFight");	
	}
	
	protected override void OnMove()
	{
		currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);
		
		Planet currentPlanet = SessionManager.Instance.CurrentPlanet;
		
		SphereCollider shield = currentPlanet.GetCurrentShield();
		
		// A pair value of -1, set during ChangeWeaponPair, matches neither branch, so neither pair
		// fires in that gap.
		if(!stopShooting)
		{
			if(currentWeaponPair == 0)
			{
				weapons[0].Shoot();
				weapons[1].Shoot();
			}
			else if(currentWeaponPair == 1)
			{
				weapons[2].Shoot();
				weapons[3].Shoot();
			}
		}
		else
		{
			// Laser mode fires the first four collected lasers, so at least four EnemyLaser
			// weapons must exist.
			laserWeapons[0].Shoot();
			laserWeapons[1].Shoot();
			laserWeapons[2].Shoot();
			laserWeapons[3].Shoot();
		}
		//Rotate towards planet right vector
		Quaternion fromTo =Quaternion.FromToRotation(_cachedHullGraphicsTransform.forward, _cachedHullGraphicsTransform.right) * _cachedHullGraphicsTransform.rotation;
		fromTo = Quaternion.Slerp(_cachedHullGraphicsTransform.rotation, fromTo, Time.deltaTime * 2.0f);
		
		Transform targetToGo = null;
		// The shield generator takes priority; the main beam is aimed at the same object the boss
		// moves toward.
		if(currentPlanet.shieldGenerator != null)
		{
			targetToGo = currentPlanet.shieldGenerator.CachedTransform;
			mainWeapon.SetTarget(currentPlanet.shieldGenerator);
		}
		else if(currentPlanet.colony != null)
		{
			targetToGo = currentPlanet.colony.CachedTransform;
			mainWeapon.SetTarget(currentPlanet.colony);
		}


		if(targetToGo!= null)
		{	
			Vector3 dirToColony =  (targetToGo.position - this.transform.position);		
			dirToColony.Normalize();		
			SetMoveDir(dirToColony);
			
			Vector3 dirFromFenter = currentPlanet.GetDirectionFromCenter(CachedTransform.position);
			Vector3 colonyDirFromCenter = currentPlanet.GetDirectionFromCenter(targetToGo.position);
			float distanceToColony = MathTools.DistanceOnSphere(dirFromFenter, colonyDirFromCenter, shield.radius * currentPlanet._cachedTransform.localScale.x);
			
			// Within 2 units along the shield sphere the boss halts and holds the beam on; farther
			// away the beam is switched off.
			if(distanceToColony < 2.0f)
			{
				currentSpeed = 0.0f;
				mainWeapon.Shoot(true);
			}
			else
				mainWeapon.Shoot(false);
		} else
		{
			SetMoveDir(CachedTransform.forward);
		}
			
	}
	
	protected override void OnDie()
	{
		RemoveStates(STATE.MOVE);	
		animator.SetTrigger("onDie");
		mainWeapon.Shoot(false);
        if (GameCenter.Instance.IsUserAuthenticated())
        {
            GoogleFu.AchievementIDRow row = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.SecondBoss);
            GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SecondBoss), 100.0f);
        }		
		StartCoroutine(WaitForAnimationEnd());
	}
	
	private void ChangeRotationDirection()
	{
		animator.SetBool("isRotating_CCW", !animator.GetBool("isRotating_CCW"));	
	}
	
	private void ShootMainweapon()
	{
		
	}
	
	private void ShootSpecial()
	{
		if(loadingSound)
			loadingSound.Stop();
		SingletonMonoBehaviour<SoundManager>.singleton.Play("Enemy_Emp", CachedTransform.position);
		pushEffect.Play();
		StartCoroutine(ShootPush());
	}
	
	/// <summary>
	/// Stuns each active Ship among the collected targets, one per frame, by disabling it and
	/// adding AIStunned; the list is cleared afterwards.
	/// </summary>
	IEnumerator ShootPush()
	{
		if(closestTargetsCollector == null)
			yield break;
		foreach(DestroyableObject target in closestTargetsCollector.collectedList)
		{

			Ship ship = target.GetComponent<Ship>();
			if(ship != null)
			{
				if(ship.gameObject.activeSelf)
				{
					ship.enabled = false;
					target.gameObject.AddComponent<AIStunned>();
				}
			}
			yield return null;
		}		

		closestTargetsCollector.collectedList.Clear();
	}
	
	private void ChangeBottomWeapons()
	{
		StartCoroutine(ChangeWeaponPair());
	}
	
	IEnumerator WaitForAnimationEnd()
	{
		// Polls each frame until the current state has played through once, then waits three more
		// seconds.
		while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(3.0f);
		base.OnDie ();
	}
	
	/// <summary>
	/// The loading sound is created on first use and replayed afterwards; ShootSpecial stops it.
	/// </summary>
	private void StopShooting()
	{
		stopShooting = true;
		if(loadingSound == null)
		{
			loadingSound = SingletonMonoBehaviour<SoundManager>.singleton.Play("Tower_Loading", CachedTransform);
		}else{
			loadingSound.Play();
		}
	}
	
	private void StartShooting()
	{
		stopShooting = false;
		foreach(EnemyLaser laser in laserWeapons)
		{
			laser.StopShooting();
		}
	}
	
	/// <summary>
	/// Clears the active pair for two seconds, then advances to the next pair and resets the change
	/// timer.
	/// </summary>
	IEnumerator ChangeWeaponPair()
	{
		int lastPair = currentWeaponPair;
		currentWeaponPair = -1;
		yield return new WaitForSeconds(2);
		// Cycles between the two pairs: from pair 1, lastPair becomes 2 and wraps to 0.
		lastPair++;
		
		if(lastPair > 1)
			lastPair = 0;
		
		currentWeaponPair = lastPair;
		
		changeWeaponPairTimer = 0.0f;
	}
}
