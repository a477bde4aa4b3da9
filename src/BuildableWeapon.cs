/*
 * Player-built turret. OnStart subscribes to the trigger collector's add, remove and destroyed
 * events, registers with the session and applies the current upgrade. Target selection then keeps
 * the turret on the first live entry in the collector's list. Once activated, the turret fires
 * automatically at whatever target it holds.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Stats))]
public class BuildableWeapon : Buildable
{
	public WeaponBase turretObject;
	public TriggerCollector targetCollector;
	public ParticleSystem explosionEffect;
	public string shipID;
	
	//Turret specific settings
	public float rotateSpeed = 0.25f;
	public float FOVAngle = 50;
	
	//Other variables
	protected List<Transform> enemiesInArea = new List<Transform> ();
	protected bool isEnemyDetected = false;
	
	protected int touchID;
	
	protected override void OnStart ()
	{
		turretObject.shootAutomatic = false;
		turretObject.SetOwner (this.gameObject);
		
		//Subscribe for OnTargetEnter event
		targetCollector.TargetAddEvent += OnEnemyEnter;
		targetCollector.TargetRemoveEvent += OnEnemyExit;
		targetCollector.TargetDestroyed += SearchTarget;
		if (SessionManager.Instance != null)
		{
			SessionManager.Instance.AddBuildable (this);
		}

		UpdateStats ();
	}
	
	/// <summary>
	/// Maps each upgrade value by name onto the turret; names not listed are ignored, and a Health
	/// value sets the shield.
	/// </summary>
	public override void UpdateStats ()
	{
		UpgradeInfo upInfo = GetComponent<UpgradeInfo> ();
		if (upInfo != null)
		{
			UpgradeInfo.Upgrade defaultUpgrade = upInfo.GetCurrentUpgrade ();
			foreach (UpgradeInfo.Upgrade.UpgradeValue value in defaultUpgrade.values)
			{
				switch (value.valueName)
				{
				case "Dmg":
					turretObject.damagePerBullet = value.upgradeValue;
					break;
				case "Speed":
					rotateSpeed = value.upgradeValue;
					break;
				case "Health":
					m_stats.shield = value.upgradeValue;
					break;
				case "Rpm":
					turretObject.fireRate = value.upgradeValue;
					break;
				}
			}
			if (defaultUpgrade.upgradeObject)
			{
				turretObject.defaultAmmo = defaultUpgrade.upgradeObject;
			}
		}
		// The placement sound is pooled here so OnStateChange can play it from the pool on
		// activation.
		SoundManager.singleton.PoolSound ("Turret_Placement");
		turretObject.Init ();
		turretObject.Start ();
	}
	
	protected override void OnStateChange (STATE state)
	{
		if (state == STATE.ACTIVATED)
		{
			SoundManager.singleton.PlayPool ("Turret_Placement", _cachedTransform.position);
			SessionManager.Instance.DidUseDefendable (true);
		}
	}

	protected void FixedUpdate ()
	{
		if (currentState == STATE.ACTIVATED)
		{
			if (!turretObject.shootAutomatic)
			{
				turretObject.shootAutomatic = true;
			}
			//Only do something, if a targeting collector is assigned
			if (targetCollector.collectedList.Count > 0)
			{
				//Remove null entries
				if (targetCollector.collectedList [0] == null)
				{
					targetCollector.collectedList.RemoveAt (0);
				}
				if (turretObject.GetTarget == null
				    && targetCollector.collectedList.Count > 0)
				{
					turretObject.SetTarget (targetCollector.collectedList [0].gameObject);
				}
			}
		}
	}

	private void OnEnemyEnter (DestroyableObject target)
	{
		// An existing target is kept; only a turret with no target takes the entering object.
		if (turretObject.GetTarget == null && target.CachedGameObject)
		{
			turretObject.SetTarget (target.CachedGameObject);
		}
	}

	private void SearchTarget (DestroyableObject target)
	{
		// Clears the target, then hands the first non-null entry to OnEnemyEnter, which accepts it
		// if it has a cached GameObject.
		turretObject.SetTarget (null);
		foreach (DestroyableObject nextobj in targetCollector.collectedList)
		{
			if (nextobj != null)
			{
				OnEnemyEnter (nextobj);
				break;
			}
		}
	}

	private void OnEnemyExit (DestroyableObject target)
	{
		if (turretObject.GetTarget == target.CachedGameObject)
		{
			turretObject.SetTarget (null);
		}
		// Retargets from the collector list after a departure.
		SearchTarget (target);
	}
	
	protected override void OnDie ()
	{
		// The effect is spawned only when one is assigned; nothing else happens on death here.
		if (explosionEffect)
		{
			Instantiate(explosionEffect, CachedTransform.position, CachedTransform.rotation);
		}
	}
}
