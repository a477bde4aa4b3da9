/*
 * Fires a damaging laser at whatever the trigger collector reports. OnTargetEnter sets the target
 * and turns shooting on, and OnTargetRemove stops it. FixedUpdate hides the line while not
 * shooting; otherwise it calls Shoot on each physics step, leaving that to the base class when
 * shootAutomatic is set. Shoot draws the line from the barrel to the target, moves the hit effect
 * there and applies time-scaled damage until the target's health is no longer above zero. The
 * object's own trigger also removes projectiles that enter it.
 */
using UnityEngine;

public class EnemyLaser : WeaponBase
{
    public LaserProjectile laserEffect;
    public GameObject laserHitEffect;
    public TriggerCollector triggerCollector;

    private LineRenderer laserRenderer;
    private float damagePerSecond;
    private GameObject currentTarget;
    private DestroyableObject currentShipTarget;
    private bool isShooting = false;

    private GameObject hitEffectInstance;

    protected override void OnStart()
    {
        base.OnStart();
        // Copies damagePerBullet, including any Dmg upgrade Init applied, into the laser
        // projectile that Shoot reads its damage from.
        laserEffect.defaultDamage = damagePerBullet;
        laserRenderer = laserEffect.GetComponent<LineRenderer>();

        if (triggerCollector)
        {
            triggerCollector.TargetAddEvent += OnTargetEnter;
            triggerCollector.TargetRemoveEvent += OnTargetRemove;
        }

        if( laserHitEffect )
        {
            hitEffectInstance = Instantiate(laserHitEffect) as GameObject;
            hitEffectInstance.gameObject.SetActive(false);
        }

        m_Target = null;
    }

    public override void Shoot()
    {
        if( shootAutomatic )
        {
            isShooting = true;
        }

        if( laserRenderer)
        {
            laserRenderer.enabled = true;
        }

        if (laserRenderer != null && laserRenderer.enabled == true)
        {
            laserRenderer.SetPosition(0, barrelTransfrom.position);

            if (m_Target != null)
            {
                laserRenderer.SetPosition(1, m_Target.transform.position);

                if( hitEffectInstance )
                {
                    if( hitEffectInstance.gameObject.activeSelf == false )
                    {
                        hitEffectInstance.gameObject.SetActive(true);
                    }

                    hitEffectInstance.transform.position = m_Target.transform.position;
                }

                // The DestroyableObject lookup runs only when the target changes; later steps
                // reuse currentShipTarget.
                if(currentTarget != m_Target )
                {
                    currentTarget = m_Target;
                   
                    if (currentTarget != null)
                    {
                        DestroyableObject destroyable = currentTarget.GetComponent<DestroyableObject>();
                        if (destroyable != null)
                        {
                            currentShipTarget = destroyable;
                        }
                    }
                    else
                    {
                        currentShipTarget = null;
                    }

                    
                }

                if (currentShipTarget != null && currentShipTarget.GetStats().health > 0.0f )
                {
                    // When run from FixedUpdate, Time.deltaTime is the fixed step, so damage adds
                    // up to about defaultDamage per second: 5 at a 0.02 s step is 0.1 per step,
                    // over 50 steps a second.
                    currentShipTarget.CheckCollision(laserEffect.gameObject, laserEffect.defaultDamage * Time.deltaTime, currentShipTarget.GetStats().isImmortal);
                }
                else
                {
                    // A dead or missing target ends the shot and clears every target reference, so
                    // another OnTargetEnter is needed to fire again.
                    currentShipTarget = null;
                    m_Target = null;
                    m_TargetStats = null;
                    StopShooting();
                }
            }
            else
            {
                // With no target the beam is drawn five units straight out of the barrel.
                laserRenderer.SetPosition(1, barrelTransfrom.position + barrelTransfrom.forward * 5.0f);
            }
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if ( isShooting == false && laserRenderer)
        {
            laserRenderer.enabled = false;
        }
        else if( isShooting && shootAutomatic == false)
        {
            Shoot();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        CollisionInfo ci = other.gameObject.GetComponent<CollisionInfo>();
        // CollisionInfo points at the object that owns the entering collider; a projectile found
        // there is removed.
        if( ci )
        {
            ProjectileBase pb = ci.targetObject.GetComponent<ProjectileBase>();
            if( pb )
            {
                pb.Remove();
            }
        }
    }

    public override void StopShooting()
    {
        isShooting = false;
        m_Target = null;
        currentTarget = null;
        currentShipTarget = null;
    }
    
    void OnTargetEnter(DestroyableObject target)
    {
        m_Target = target.gameObject;
        m_TargetStats = target.GetStats();
        isShooting = true;
    }

    void OnTargetRemove(DestroyableObject target)
    {
        m_Target = null;
        m_TargetStats = null;
        StopShooting();
    }
}
