/*
 * Continuous beam weapon. Targets entering its trigger are kept in enemiesInRange, and while
 * shooting, each FixedUpdate starts UpdateBolts, which aims bolt i at target i and applies damage
 * scaled by time. OnStart builds one pooled TeslaProjectile per bolt under the barrel and resets
 * all shooting state; teslaProjectiles stays empty until it runs. Shoot and StopShooting only
 * toggle isShooting and the looping sound, and FixedUpdate shows, aims or hides the bolts based on
 * that flag. RemoveTarget also keeps a kill count in PlayerPrefs and reports achievements from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeslaWeapon : WeaponBase
{
	
	private const string TESLAKILLID = "TeslaKill_ID";

	public float currentRange;
	bool isShooting;
	Sound shootSoundInstance;

	bool isUpdatingBolts = false;
	List<DestroyableObject> enemiesInRange = new List<DestroyableObject>(  );
	List<int> removeList = new List<int>(  );
	List<TeslaProjectile> teslaProjectiles = new List<TeslaProjectile>();
	List<int> activeBolts = new List<int>();
	int maxTeslaBolts = 1;

	protected override void OnStart()
	{		
		if(!PlayerPrefs.HasKey(TESLAKILLID))
		{
			// The kill counter starts at 0 the first time, so RemoveTarget can read and increment
			// it.
			PlayerPrefs.SetInt (TESLAKILLID, 0);
		}


		if(upgradeInfo == null)
		{
			upgradeInfo = GetComponent<UpgradeInfo>();
		}
		
		// Without an UpgradeInfo the gun has the one bolt of level 0.
		maxTeslaBolts = (upgradeInfo != null ? upgradeInfo.currentLevel : 0) + 1;
		
		currentFirerate = fireRate;
		currentAmmoPrefab = defaultAmmo.GetComponent<ProjectileBase>();
		
		if(upgradeInfo != null)
		{
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			
			if(upgrade != null)
			{
				foreach(UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values)
				{
					// These checks have no continue, but each value name matches at most one of
					// them.
					if(value.valueName.CompareTo("Range") == 0)
					{
						currentRange = value.upgradeValue;
					}
					
					if(value.valueName.CompareTo("Dmg") == 0)
					{
						damagePerBullet = value.upgradeValue;
					}
				}
				
				currentAmmoPrefab = upgrade.upgradeObject.GetComponent<ProjectileBase>();		
			}
		}

		// Existing bolts are destroyed first, so a repeated OnStart rebuilds the pool at the
		// current level's size and prefab.
		foreach(TeslaProjectile bolt in teslaProjectiles)
		{
			Destroy(bolt.gameObject);
		}
		teslaProjectiles.Clear();

		if(currentAmmoPrefab != null)
		{
			for(int i = 0; i < maxTeslaBolts; i++)
			{
				TeslaProjectile tp = null;
				if(teslaProjectiles.Count <= i)
				{
					// The cast gives null when the ammo prefab is not a TeslaProjectile, and such
					// a bolt is neither added nor set up.
					tp = Instantiate(currentAmmoPrefab) as TeslaProjectile;
					if(tp != null)
					{
						teslaProjectiles.Add(tp);
					}					
				}
				else
				{
					tp = teslaProjectiles[i];
				}
				if(tp != null)
				{
					tp.gameObject.SetActive(false);
					tp.transform.parent = barrell.transform;
					tp.transform.localPosition = Vector3.zero;
					tp.defaultDamage = damagePerBullet;
				}
			}
		}
			
		activeBolts.Clear();
		enemiesInRange.Clear();
		isShooting = false;
		if(shootSoundInstance && shootSoundInstance.audio.isPlaying)
		{
			shootSoundInstance.Stop ();
		}
	}
	
	public override void StopShooting()
	{
		isShooting = false;
	}
	
	public override void Shoot()
	{
		// Repeated calls while already shooting do nothing, so the sound and boost checks run once
		// each time firing starts.
		if(isShooting)
		{
			return;
		}
		isShooting = true;
		
		if(shootSoundInstance == null)
		{
			// The sound is created once and placed at the barrel; later bursts only restart it.
			shootSoundInstance = SoundManager.singleton.Play("Tesla");
			shootSoundInstance.transform.parent = barrell.transform;
			shootSoundInstance.transform.localPosition = Vector3.zero;
		}
		else if(!shootSoundInstance.IsPlaying())
		{
			shootSoundInstance.Play();		
		}
		
		if(weaponBoost.isActive && !weaponBoost.reloading)
		{	
			ProjectileBase boostBullet = CreateBullet(true);
			InitBullet(boostBullet, weaponBoost.damage, barrell.transform);
			weaponBoost.Reload();
		}
	}

	/// <summary>
	/// Runs as a coroutine and handles every bolt index in the physics step that starts it, so each
	/// target takes damagePerBullet a second. Index i of the bolts pairs with
	/// index i of the targets, so teslaProjectiles must hold at least maxTeslaBolts entries. Dead
	/// targets and player targets get a random end point in front of the barrel instead of taking
	/// damage.
	/// </summary>
	private IEnumerator UpdateBolts()
	{
		isUpdatingBolts = true;
		for(int i = 0; i < enemiesInRange.Count; i++)
		{
			// Once i reaches maxTeslaBolts the final else breaks, so extra targets get no bolt.
			// For example, level 1 gives 2 bolts, which serve the first two targets.
			if(i < enemiesInRange.Count && i < maxTeslaBolts)
			{
				if(enemiesInRange[i] != null)
				{
					if(!enemiesInRange[i].GetStats().isPlayer && enemiesInRange[i].GetStats().health > 0)
					{	
						if(teslaProjectiles[i].CachedGameObject.activeSelf == false)
						{
							teslaProjectiles[i].CachedGameObject.SetActive(true);
						}
						teslaProjectiles[i].SetEndPosition(enemiesInRange[i].CachedTransform.position);
						// Because the coroutine is started from FixedUpdate, Time.deltaTime here
						// is the fixed step. With Dmg 20 and a 0.02 s step, each step deals 0.4.
						enemiesInRange[i].CheckCollision(teslaProjectiles[i].CachedGameObject, damagePerBullet * Time.deltaTime, enemiesInRange[i].GetStats().isImmortal);
					}
					else
					{
						// Integer Random.Range excludes its upper bound, so the point lies 3 to 7
						// units ahead and -4 to 3 units to the side.
						Vector3 vEndPosition = barrell.transform.position + (barrell.transform.forward * Random.Range(3,8)) + (barrell.transform.right * Random.Range(-4,4));
						teslaProjectiles[i].SetEndPosition(vEndPosition);
					}
				}
			}
			else if(i < maxTeslaBolts)
			{
				Vector3 vEndPosition = barrell.transform.position + (barrell.transform.forward * Random.Range(3,8)) + (barrell.transform.right * Random.Range(-4,4));
				teslaProjectiles[i].SetEndPosition(vEndPosition);
				yield return null;
			}
			else
			{
				break;
			}
		}

		
		isUpdatingBolts = false;
	}
	
	protected override void FixedUpdate()
	{
		if(SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		{
			return;
		}
		
		if(shootSoundInstance != null && isShooting == false && shootSoundInstance.audio.isPlaying )
		{
			shootSoundInstance.Stop ();
		}
		
		weaponBoost.Update();
		if(enemiesInRange.Count > 0 && isShooting)
		{
			// The flag blocks starting a second UpdateBolts while one is still suspended.
			if(!isUpdatingBolts)
			{
				// The coroutine is started by name so that StopCoroutine("UpdateBolts") below can
				// stop it.
				StartCoroutine("UpdateBolts");
			}
		}
		else if(isShooting)
		{
			// When shooting with no targets, every bolt is shown with a random end point in front
			// of the barrel.
			for(int i = 0; i < teslaProjectiles.Count ; i++)
			{
				if(teslaProjectiles[i].CachedGameObject.activeSelf == false)
				{
					teslaProjectiles[i].CachedGameObject.SetActive(true);
				}
				Vector3 vEndPosition = barrell.transform.position + (barrell.transform.forward * Random.Range(3,8)) + (barrell.transform.right * Random.Range(-4,4));
				teslaProjectiles[i].SetEndPosition(vEndPosition);
			}
		}
		else if(isShooting == false)
		{
			// When not shooting, even with targets in range, all bolts are hidden and any running
			// UpdateBolts is stopped.
			for(int i = 0; i < teslaProjectiles.Count ; i++)
			{
				teslaProjectiles[i].CachedGameObject.SetActive(false);
			}
			isUpdatingBolts = false;
			StopCoroutine("UpdateBolts");
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		CollisionInfo col = collider.gameObject.GetComponent<CollisionInfo>();
		// Each target is added once and subscribed to OnDieEvent, so its death removes it through
		// RemoveTarget, just as leaving the trigger does.
		if(col && !enemiesInRange.Contains(col.targetObject))
		{
			col.targetObject.OnDieEvent += this.RemoveTarget;
			enemiesInRange.Add(col.targetObject);
		}
	}
	
	private void OnTriggerExit(Collider collider)
	{
		CollisionInfo col = collider.gameObject.GetComponent<CollisionInfo>();
		if(col)
		{
			RemoveTarget(col.targetObject);
		}
	}

	private void RemoveTarget(DestroyableObject target)
	{
		if(target)
		{
			int index = enemiesInRange.IndexOf(target);
			if (index >= 0)
			{
				// Any target removed with health at or below 0 counts as a kill, whatever dealt
				// the last hit.
				if(enemiesInRange[index].GetStats().health <= 0) // ZAPP ACHIEVEMENT
				{
					int kills = PlayerPrefs.GetInt(TESLAKILLID);
					kills++;
					PlayerPrefs.SetInt(TESLAKILLID, kills);
					GoogleFu.AchievementIDRow achievementZAPP = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Zzap);
					GoogleFu.AchievementIDRow achievementREALWELL = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Nicolaswetdream);
					GoogleFu.AchievementIDRow achievementREDALERT = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.RedAlert);
					
					if(GameCenter.Instance.IsUserAuthenticated())
					{
						// Each achievement is reported at 100% once the stored kill count reaches
						// its row's _MAXVALUE.
						if(kills >= achievementZAPP._MAXVALUE)
						{
							GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Zzap), 100.0f);
						}
						
						if(kills >= achievementREALWELL._MAXVALUE)
						{
							GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Nicolaswetdream), 100.0f);
						}
						if(kills >= achievementREDALERT._MAXVALUE)
						{
							GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.RedAlert), 100.0f);
						}
					}
				}
				target.OnDieEvent -= this.RemoveTarget;
				// RemoveAt shifts later targets down, so target i+1 now pairs with bolt i. The
				// bolt hidden here is shown again by UpdateBolts if a live target takes its index.
				enemiesInRange.RemoveAt(index);
				if(index < teslaProjectiles.Count)
				{
					teslaProjectiles[index].CachedGameObject.SetActive(false);
				}
			}
		}
	}
}
