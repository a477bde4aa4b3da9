/*
 * Controls a buildable tank that shoots targets gathered by its closest-targets collector and
 * loses shield over time once activated. Awake applies the current upgrade's damage, speed and
 * health values and subscribes TargetAquired to the collector. FixedUpdate waits for the Buildable
 * component to report ACTIVATED, then steers toward the current target, slowing near it, and
 * lowers the shield ceiling linearly over timetoBeActive seconds. When neither tank nor weapon has
 * a target, the player ship becomes the target with automatic fire off. Each target's death
 * triggers a search for a replacement, and a hit at zero shield explodes and destroys the tank.
 */
using System.Collections;
using UnityEngine;

public class RecruitTank : Ship
{
    public WeaponBase mainWeapon;

    protected Buildable buildableComp;
    protected DestroyableObject targetObject;

    protected float currentAccel;
    protected Transform _cachedHullGraphicsTransform;

    protected SoundPool explosionSoundPool;

    private float activeTimer = 0;
    public float timetoBeActive = 5;

    void Start()
    {
        _cachedHullHolderTransform = shipHullHolder.transform;
        _cachedHullGraphicsTransform = hullGraphics.transform;
        _cachedTransform = transform;

        if (effects.dieEffect != null)
		{
			// The death effect is created once, hidden, and reused by OnHit.
			GameObject deathExplosion = (GameObject)Object.Instantiate(effects.dieEffect);
            deathExplosion.SetActive(false);
			_cachedExplosionEffect = deathExplosion.GetComponent<ParticlePlayer>();
        }
    }


    protected override void OnAwake()
    {
        base.OnAwake();

        buildableComp = GetComponent<Buildable>();

        closestTargetsCollector.TargetAddEvent += TargetAquired;

        if (SessionManager.Instance && SessionManager.Instance.CurrentPlanet)
        {
            // This is the shield surface radius in world units: the shield radius times the
            // planet's x scale.
            fCurrentDistanceFromShield = SessionManager.Instance.CurrentPlanet.GetCurrentShield().radius * SessionManager.Instance.CurrentPlanet._cachedTransform.localScale.x;
        }

        UpgradeInfo upgradeInfo = GetComponent<UpgradeInfo>();

        mainWeapon.SetOwner(gameObject);
        mainWeapon.shootAutomatic = true;

        if (upgradeInfo != null)
        {
            UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();

            if (upgrade != null)
            {
                foreach (UpgradeInfo.Upgrade.UpgradeValue upgradeValue in upgrade.values)
                {
                    // Upgrade values are matched by exact name, and unrecognised names are
                    // ignored.
                    if (upgradeValue.valueName.CompareTo("Dmg") == 0)
                    {
                        mainWeapon.damagePerBullet = upgradeValue.upgradeValue;
                    }
                    else if (upgradeValue.valueName.CompareTo("Speed") == 0)
                    {
                        m_stats.speed = upgradeValue.upgradeValue;
                    }
                    else if (upgradeValue.valueName.CompareTo("Health") == 0)
                    {
						// The shield is set to current health plus the upgrade amount: health 50
						// with upgrade 20 gives shield 70.
						m_stats.shield = m_stats.health + upgradeValue.upgradeValue;
                    }
                }
            }
        }

        if (SessionManager.Instance && SessionManager.Instance.CurrentPlanet)
        {
            currentPlanet = SessionManager.Instance.CurrentPlanet;
        }

        _cachedHullGraphicsTransform = hullGraphics.transform;

        SoundManager.singleton.PoolSound(effects.explosionSoundID);
    }

    protected override void FixedUpdate()
    {
        if (currentPlanet == null)
        {
            return;
        }

		if (timeToShowHitEffect < 1.0f)
		{
			// Dividing by 0.5 makes the hull colour fade from the hit colour to the normal colour
			// over half a second.
			timeToShowHitEffect += Time.deltaTime / 0.5f;
			
			if(hullGraphics != null)
			{
				hullGraphics.renderer.material.SetColor("_Color", MathS.ColorLerp(hitEffectHullColor, nonHitEffectHullColor, timeToShowHitEffect));
			}
		}
		
        // Each tick drops the first collected entry when it is a live object; a destroyed or null
        // entry at the front stays.
        if (closestTargetsCollector.collectedList.Count > 0 && closestTargetsCollector.collectedList[0])
        {
            closestTargetsCollector.collectedList.RemoveAt(0);
        }

        if (buildableComp.CurrentState != Buildable.STATE.ACTIVATED)
        {
            return;
        }

        activeTimer += Time.deltaTime;

        // Buildable is switched off once the tank is activated, so building logic no longer runs.
        if (buildableComp.enabled) { buildableComp.enabled = false;}

        if (SessionManager.Instance == null)
        {
            return;
        }

        // With neither a weapon target nor a tank target, the tank falls back to the player ship,
        // aiming along the hull with automatic fire off.
        if (mainWeapon.GetTarget == null && targetObject == null)
        {
            mainWeapon.SetAimDir(_cachedHullGraphicsTransform.forward);
            targetObject = SessionManager.Instance.PlayerShip;
            mainWeapon.shootAutomatic = false;
        }

        if (targetObject)
        {
            mainWeapon.SetTarget(targetObject.CachedGameObject);

            Vector3 dirToTarget = targetObject.CachedTransform.position - _cachedTransform.position;
        
            dirToTarget.Normalize();
        
            Vector3 vLookDir = Vector3.zero;
        
            vLookDir.x = Vector3.Dot(_cachedTransform.right, dirToTarget);
            // Projects the direction onto the tank's right and back axes to get a 2D look vector.
            vLookDir.y = Vector3.Dot(-_cachedTransform.forward, dirToTarget);
        
            SetLookDir(vLookDir);
            SetMoveDir(_cachedHullGraphicsTransform.forward);

            Vector3 vMyDir = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
            Vector3 vTargetDir = currentPlanet.GetDirectionFromCenter(targetObject.CachedTransform.position);

            float distanceToTarget = MathTools.DistanceOnSphere(vMyDir, vTargetDir, currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x);

            // Within 4 world units along the sphere, speed eases toward zero; otherwise it eases
            // toward the stat speed. Mathf.Lerp with t equal to deltaTime times 3 closes about 5
            // percent of the gap per frame at 60 fps.
            if (distanceToTarget < 4)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * 3.0f);
            }
            else
            {
                currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);
            }
        }
        else
        {
            currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * 2.0f);
        }

        float currentShield = m_stats.GetMaxShieldValue() * (1 - activeTimer / timetoBeActive);



        float fCurShield = m_stats.shield;
        // The shield ceiling shrinks linearly with active time: with a max of 100, timetoBeActive
        // of 5 and 2 seconds elapsed it is 60, so a shield of 80 is cut to 60. Past timetoBeActive
        // the ceiling goes negative and the shield is cut to it.
        float newMaxShield = m_stats.GetMaxShieldValue() - (m_stats.GetMaxShieldValue() * (activeTimer / timetoBeActive));

        if(fCurShield > newMaxShield)
        {
            m_stats.shield -= Mathf.Abs(fCurShield - newMaxShield);
        }

		base.FixedUpdate();
    }


    public override void OnHit(Transform _transform, bool isImmortal)
    {
        // Hits while the shield is above zero do nothing here.
        if (m_stats.shield <= 0)
        {
            if (_cachedExplosionEffect != null)
            {
                // Parenting, zeroing the local pose, then unparenting places the effect at the
                // tank in world space, so it outlives the tank.
                _cachedExplosionEffect.CachedTransform.parent = _cachedTransform;
                _cachedExplosionEffect.CachedTransform.localPosition = Vector3.zero;
                _cachedExplosionEffect.CachedTransform.localRotation = Quaternion.identity;
                _cachedExplosionEffect.CachedTransform.parent = null;

                _cachedExplosionEffect.CachedGameObject.SetActive(true);
                _cachedExplosionEffect.Play();
            }
            
            SoundManager.singleton.PlayPool(effects.explosionSoundID, CachedTransform.position);

            StartCoroutine(WaitAndDestroyAfterFrame());
        }
    }

    IEnumerator WaitAndDestroyAfterFrame()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

    IEnumerator Deactivate()
    {
        float timeTODisappear = 2;
        float disappearTimer = 0;

        Vector3 scaleStart = CachedTransform.localScale;

        while (disappearTimer < 1)
        {
            // Scale shrinks to zero over timeTODisappear (2) seconds, after which the tank is
            // destroyed.
            disappearTimer += Time.deltaTime / timeTODisappear;

            CachedTransform.localScale = Vector3.Lerp(scaleStart, Vector3.zero, disappearTimer);

            yield return null;
        }

        StartCoroutine(WaitAndDestroyAfterFrame());
    }

    void OnDestroy()
    {
        if (explosionSoundPool)
        {
            Destroy(explosionSoundPool.gameObject);
        }
    }

    void TargetAquired(DestroyableObject target)
    {
        // Replaces the current target when there is none, when it is the player ship, or when it
        // is Debris and the newcomer's exact type is AI; otherwise the current target is kept.
        if (targetObject == null || targetObject.GetType() == typeof(PlayerShip) || (targetObject != null && targetObject.GetType() == typeof(Debris) &&  target.GetType() == typeof(AI)))
        {
            if (targetObject != null)
            {
                // Unsubscribing from the old target means only the current target's death calls
                // SearchTarget.
                targetObject.OnDieEvent -= SearchTarget;
            }
            targetObject = target;
            mainWeapon.SetTarget(target.CachedGameObject);
            mainWeapon.shootAutomatic = true;
            targetObject.OnDieEvent += SearchTarget;
        }
    }

    void SearchTarget(DestroyableObject deadTarget)
    {
        if (deadTarget)
        {
            deadTarget.OnDieEvent -= SearchTarget;
        }
        // Clearing first lets the first non-null collected object be taken, and later entries
        // replace it only under TargetAquired's rules. If none is found, FixedUpdate can fall back
        // to the player ship once the weapon also has no target.
        targetObject = null;

        foreach (DestroyableObject collectedObject in closestTargetsCollector.collectedList)
        {
            if (collectedObject != null)
            {
                TargetAquired(collectedObject);
            }
        }
    }
}
