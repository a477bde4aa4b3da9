/*
 * Enemy planet turret that takes its stats and weapon values from the EnemyStats and
 * EnemyWeaponStats tables by object name. It aims at the player ship whenever the great-circle
 * distance over the shield dome is within attack range, and it flashes when hit. On death it draws
 * effects and debris from pools and deactivates itself. OnEnable resets stats and weapon so the
 * same object can be reused.
 */
using UnityEngine;

public class EnemyTurret : Buildable
{
	/*********
	 * 
	 * EnemyTurret class
	 * Turrets are defenses objects that are placed on planets, this is the class used by enemy turrets
	 * 
	 * **********/
	#region Variables
	public GameObject turretGraphics;
	public WeaponBase weaponObject;
	public TriggerCollector targetCollector;
	public GameObject debrisPrefab;

	protected GameObject debrisInstance;
	protected Renderer hullRenderer;

	private Color nonHitEffectColor;
	private Color hitEffectColor;
	private float timeToShowHitEffect = 1f;
	#endregion
	
	#region Turret Methods
	protected override void OnAwake ()
	{
		base.OnAwake ();

		if (weaponObject != null)
		{
			weaponObject.Init ();
		}
		
		// The original color is kept, and a fully opaque copy is made to fade back from after each
		// hit.
		nonHitEffectColor = hitFlashRenderer.material.GetColor ("_Color");
		hitEffectColor = nonHitEffectColor;
		hitEffectColor.a = 1f;
		
		SoundManager.singleton.PoolSound(effects.explosionSoundID);
	}
	
	protected override void OnStart ()
	{	
		// Starts in PLACING_IN, where LateUpdate does nothing until another state is set.
		currentState = Buildable.STATE.PLACING_IN;;
		effects = GetComponent<Effects> ();
		// Configure weapon turret.
		if (weaponObject)
		{
			weaponObject.SetOwner (this.gameObject);
		}
	
		//Subscribe for OnTargetEnter event
		if (targetCollector)
		{
			targetCollector.TargetAddEvent += OnEnemyEnter;
			targetCollector.TargetRemoveEvent += OnEnemyExit;
		}

		// Rows are looked up by GameObject name; with no row, the stats stay as they are.
		GoogleFu.EnemyStatsRow row = GoogleFu.EnemyStats.Instance.GetRow(name);
		if (row != null)
		{
			m_stats.rotationSpeed = row._ROTATIONSPEED;
			m_stats.health = row._HEALTH;
			m_stats.shield = row._SHIELD;
			m_stats.score = row._SCORE;
		}

		GoogleFu.EnemyWeaponStatsRow weaponStats = GoogleFu.EnemyWeaponStats.Instance.GetRow(weaponObject.name);
		if (weaponStats != null)
		{
			weaponObject.fireRate = weaponStats._RPM;
			weaponObject.damagePerBullet = weaponStats._DMG;
			weaponObject.Init();
		}
	}
	
	private void OnEnemyExit (DestroyableObject target)
	{
		if (weaponObject.GetTarget == target.gameObject)
		{
			weaponObject.SetTarget (null);
		}
	}
	
	private void OnEnemyEnter (DestroyableObject target)
	{
		// Only player-owned objects are taken, and only when the weapon has no target.
		if(target && target.GetStats().isPlayer && weaponObject.GetTarget == null)
		{
			weaponObject.SetTarget (target.gameObject);
		}
		
	}

	private void OnEnable ()
	{
		m_stats.Reset ();
		
		if (weaponObject != null)
		{
			weaponObject.InitOnEnable ();
		}
	}

	/// <summary>
	/// This empty override drops Buildable's touch-drag placement and OnUpdate hook.
	/// </summary>
	protected override void Update ()
	{
		
	}

	protected override void LateUpdate ()
	{
		PlayerShip targettedShip = SessionManager.Instance.PlayerShip;
		if (currentState == STATE.PLACING_IN)
		{
			return;

		}
		
		if (currentState == STATE.ACTIVATED)
		{
			Planet targetPlanet = SessionManager.Instance.CurrentPlanet;
			
			SphereCollider domeCollider = targetPlanet.GetCurrentShield();

			Vector3 turretDir = targetPlanet.GetDirectionFromCenter (_cachedTransform.position);
			Vector3 playerDir = targetPlanet.GetDirectionFromCenter (targettedShip.CachedTransform.position);
			// Both directions come from the planet center, and the distance is measured along the
			// dome's world radius.
			float distance_DomeToPlayer = MathTools.DistanceOnSphere (turretDir, playerDir, domeCollider.radius * targetPlanet._cachedTransform.localScale.x);

			if (distance_DomeToPlayer <= m_stats.attackRange)
			{
				if (weaponObject)
				{
					weaponObject.SetTarget (targettedShip.CachedGameObject);
				}
			}
			else
			{
				if (weaponObject)
				{
					weaponObject.SetTarget (null);
				}
			}
			
			if (timeToShowHitEffect < 1f)
			{
				// Runs from 0 after a hit to 1 in half a second; after 0.25 s it is 0.5, halfway
				// from opaque back to the original color.
				timeToShowHitEffect += Time.deltaTime / 0.5f;
				if (hitFlashRenderer != null)
				{
					hitFlashRenderer.material.SetColor ("_Color", MathS.ColorLerp (hitEffectColor, nonHitEffectColor, timeToShowHitEffect));
				}
			}
		}

		// In ACTIVATING or DEACTIVATED, only this projection onto the dome runs.
		base.LateUpdate ();
	}

	public override void CheckCollision (GameObject other, float damage, bool isImmortal)
	{
		if (!isImmortal)
		{
			m_stats.health -= damage;
			// Restarting the flash timer shows the hit color from the next LateUpdate.
			timeToShowHitEffect = 0;
			
			if (m_stats.health <= 0)
			{
				if(effects.dieEffect != null)
				{
					ParticlePlayer effect = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
                    if(effect != null)
                    {
						effect.CachedTransform.position = _cachedTransform.position;
						effect.CachedTransform.rotation = _cachedTransform.rotation;
						// Deactivating and then reactivating the pooled effect restarts it even if
						// it was still active.
						effect.CachedGameObject.SetActive(false);
						effect.CachedGameObject.SetActive(true);
					}
				}
				
				if(debrisPrefab)
				{
					DebrisCollector debrisCollector = DebrisCollectorPool.Instance.GetFreeCollector(debrisPrefab.name);
					if(debrisCollector != null)
					{
						debrisCollector.CachedTransform.position = CachedTransform.position;
						debrisCollector.CachedTransform.rotation = _cachedTransform.rotation;
						debrisCollector.CachedGameObject.SetActive(true);
					}
				}

				SoundManager.singleton.PlayPool(effects.explosionSoundID, _cachedTransform.position);

				//----------------------------------------------------------------return points
				OnHit(CachedTransform,false);

				//----------------------------------------------------------------destroy this object
				OnDie();
				// Deactivating instead of destroying leaves the object available for reuse, with
				// OnEnable resetting it.
				CachedGameObject.SetActive(false);
			}
		}		
	}
	#endregion
}
