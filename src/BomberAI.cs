/*
 * Bomber enemy behaviour built on the AI state machine. In MOVE it aims its beam weapon at the
 * planet's shield generator while that still has shield, and otherwise at the colony. It steers
 * over the sphere toward the target and, once close, stops and switches to ATTACK. OnAttack keeps
 * firing while the target's shield is above zero and otherwise returns to MOVE. Any other weapons
 * follow enemies reported by the closest-targets collector. A projectile hit sends the first
 * squadron member into ATTACK against the shooter.
 */
using UnityEngine;

public class BomberAI : AI
{
    // WEAPONS
    private BeamerWeapon mainWeapon;


    // LEFT UNSORTED
    private Transform _targetShip;


    protected override void OnStart()
    {
        // mainWeapon is used without a null check in OnAttack, OnMove and OnDie, so the bomber
        // needs a BeamerWeapon.
        mainWeapon = (BeamerWeapon)GetWeaponOfType(typeof(BeamerWeapon));
        base.OnStart();

        // Range events are hooked only when there is more than one weapon, because the beam itself
        // ignores them.
        if (closestTargetsCollector && weapons.Length > 1)
        {
            closestTargetsCollector.TargetAddEvent  += EnemyInRange;
            closestTargetsCollector.TargetRemoveEvent += EnemyOutOfRange;
        }

        if (m_stats != null && m_stats.isPlayer)
        {
            // These cached transforms are read on every OnMove call.
            _cachedHullHolderTransform = shipHullHolder.transform;

            if (hullGraphics)
            {
                _cachedHullGraphicsTransform =  hullGraphics.transform;
            }

            if (shieldImpactIndicator != null)
            {
                // The shield indicator is visible only when the session starts at the main menu.
                if (SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
                {
                    shieldImpactIndicator.SetActive(false);
                }
                else
                {
                    shieldImpactIndicator.SetActive(true);
                }

                // Both colours share the material's RGB; the hit colour is fully opaque and the
                // non-hit colour fully transparent.
                hitEffectColor = shieldImpactIndicator.renderer.material.GetColor("_Color");
                nonHitEffectColor = hitEffectColor;
                hitEffectColor.a = 1;
                nonHitEffectColor.a = 0;

                if (SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
                {
                    shieldImpactIndicator.renderer.material.SetColor("_Color", hitEffectColor);
                }
                else
                {
                    shieldImpactIndicator.renderer.material.SetColor("_Color", nonHitEffectColor);
                }
            }
          
            // A frozen kinematic body stops physics from moving the bomber, so only code positions
            // it.
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;

            // The explosion sound is pooled in advance so that it can be played on death.
            SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.explosionSoundID);

            SetStates(STATE.APPROACHING);
        }
    }


    /// <summary>
    /// The first target seen becomes _targetShip, while every non-beam weapon retargets to the
    /// newest target reported.
    /// </summary>
    private void EnemyInRange(DestroyableObject target)
    {
        if (target == null) { return; }

        if (_targetShip == null)
        {
            _targetShip = target.CachedTransform;
        }

        foreach (WeaponBase weapon in weapons)
        {
            // The exact type is compared, so the beam keeps the planet target chosen in OnMove.
            if (weapon.GetType() == typeof(BeamerWeapon)) { continue; }
            weapon.SetTarget(target.gameObject);
        }
    }

    private void EnemyOutOfRange(DestroyableObject target)
    {
        if (_targetShip == target.CachedTransform)
        {
            _targetShip = null;
        }

        // The collector has already taken the leaving target out of the list.
        if (closestTargetsCollector.collectedList.Count > 0)
        {
            // Falls back to the first remaining collected target by routing it through
            // EnemyInRange.
            EnemyInRange(closestTargetsCollector.collectedList[0]);
        }
    }

    /// <summary>
    /// The beam keeps firing only while the target still has shield; with no target, or with shield
    /// at zero, it stops, clears its target and sends the bomber back to MOVE.
    /// </summary>
    protected override void OnAttack()
    {
        if (mainWeapon.GetTarget != null)
        {
            if (mainWeapon.GetTarget.GetStats().shield > 0)
            {
                mainWeapon.Shoot(true);
            }
            else
            {
                mainWeapon.SetTarget(null);
                mainWeapon.Shoot(false);
                RemoveStates(STATE.ATTACK);
                SetStates(STATE.MOVE);   
            }
        }
        else
        {
            mainWeapon.SetTarget(null);
            mainWeapon.Shoot(false);
            RemoveStates(STATE.ATTACK);
            SetStates(STATE.MOVE);
        }
    }

    private void OnTriggerExit()
    {
       
    }


    public override void OnHit(Transform _transform, bool isImmortal)
    {
        base.OnHit(_transform, isImmortal);

        if (squadron.list.Count > 0)
        {
            if (_transform != null)
            {
                // Only hits carrying a ProjectileBase trigger the squadron response, and the first
                // squadron member must be an AI.
                ProjectileBase proj = _transform.GetComponent<ProjectileBase>();

                if (proj != null)
                {
                    ((AI)squadron.list[0]).SetStates(STATE.ATTACK);
                    ((AI)squadron.list[0]).RemoveStates(STATE.MOVE);

                    if (proj.GetOwner() != null)
                    {
                        ((AI)squadron.list[0]).AddTarget(proj.GetOwner().GetComponent<DestroyableObject>());
                    }
                }
            }
        }
    }

    protected override void OnDie()
    {
        // The beam is stopped before the base death handling runs.
        mainWeapon.Shoot(false);
        base.OnDie();
    }

    /// <summary>
    /// Has a null check so that it can be called from outside, as the stun component does.
    /// </summary>
    public void StopMainWeapon()
    {
        if (mainWeapon != null)
        {
            mainWeapon.SetTarget(null);
            mainWeapon.Shoot(false);
        }
    }

    protected override void OnMove()
    {
        // The first call only fetches the session planet and does nothing more for that step.
        if (currentPlanet == null)
        {
            currentPlanet = SessionManager.Instance.CurrentPlanet;
            return;
        } 

        if (currentPlanet.shieldGenerator != null && currentPlanet.shieldGenerator.GetStats().shield > 0)
        {
            mainWeapon.SetTarget(currentPlanet.shieldGenerator);
        }
        else if (currentPlanet.colony != null)
        {
            mainWeapon.SetTarget(currentPlanet.colony);
        }

        if (mainWeapon.GetTarget != null)
        {
            Vector3 bomberDir = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
            Vector3 colonyDir = currentPlanet.GetDirectionFromCenter(mainWeapon.GetTarget.CachedTransform.position);

            // Distance is measured over a sphere whose radius is the shield radius multiplied by
            // the planet's x scale.
            float _distance = MathTools.DistanceOnSphere(bomberDir, colonyDir, currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x);

            // Beyond 1.7 the bomber speeds up toward m_stats.speed and steers. At 1.7 or less it
            // brakes and switches to ATTACK once its speed falls under 0.01 or the distance drops
            // below 0.9. For example, at distance 1.2 it keeps braking until the speed threshold
            // is met.
            if (_distance > 1.7f)
            {
                currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2);
                Vector3 targetDir = mainWeapon.GetTarget.CachedTransform.position - _cachedTransform.position;

                Vector3 steerDir = Vector3.zero;
                // The world direction to the target is projected onto the local right and back
                // axes to give a 2D steering vector.
                steerDir.x = Vector3.Dot(_cachedTransform.right, targetDir);
                steerDir.y = Vector3.Dot(-_cachedTransform.forward, targetDir);

                SetLookDir(steerDir);
            }
            else
            {
                currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * 2);

                if (currentSpeed < 0.01f || _distance < 0.9f)
                {
                    currentSpeed = 0;

                    SetStates(STATE.ATTACK);
                    RemoveStates(STATE.MOVE);
                }
            }
        }

        Vector3 vMoveDirGraphic = Vector3.zero;
        vMoveDirGraphic.x = Vector3.Dot(_cachedTransform.right, _cachedHullHolderTransform.forward);
        vMoveDirGraphic.y = Vector3.Dot(-_cachedTransform.forward, _cachedHullHolderTransform.forward);

        // The move direction follows the hull graphics' forward, so steering takes effect through
        // SetLookDir turning the graphics.
        SetMoveDir(_cachedHullGraphicsTransform.forward);
    }

    /// <summary>
    /// Serializable so that the Unity inspector can edit pairs of a defender and its slot
    /// transform.
    /// </summary>
    [System.Serializable]
    public class DefenderSlot
    {
        public DefenderAI defender;
        public Transform slotPosition;
    }
}
