/*
 * Drives a kamikaze enemy through a wander, spot and dive sequence. While nothing is spotted it
 * cruises along its hull's forward direction, picks a new random heading every
 * timeToChangeDirection seconds, and checks the sphere distance to the player. Within attackRange
 * it sets the animator's spotted flag, and from then on it slows down until the animator enters
 * the attack state, which swaps the MOVE state for ATTACK. In ATTACK it speeds up toward speed
 * times attackSpeedFactor and aims at the player. Touching the player ship drains the player's
 * shield and zeroes the kamikaze's own shield and health.
 */
using System;
using UnityEngine;
using GoogleFu;
using Object = UnityEngine.Object;

public class KamiKazeAI : AI
{
    public Animator animator;

    public float timeToChangeDirection = 10;
    public float damage = 0;
    public float attackSpeedFactor = 2;

    private float directionChangeTimer = 0;

    private bool enemySpotted = false;

    protected override void OnStart()
    {
        base.OnStart();

        // The row key is the object name plus the level: a name of Kami at level 2 looks up
        // Kami_Weapon_Level2. With no row, damage keeps its inspector value.
        GoogleFu.EnemyWeaponStatsRow weaponStats = EnemyWeaponStats.Instance.GetRow(name + "_Weapon_Level" + aiLevel);

        if (weaponStats != null)
        {
            damage = weaponStats._DMG;
        }
    }
    protected override void OnMove()
    {
        if (!enemySpotted)
        {
            currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);

            SetMoveDir(_cachedHullHolderTransform.forward);

            directionChangeTimer += Time.deltaTime;

            // Each time the timer expires it starts again, and a new look direction is set.
            if (directionChangeTimer >= timeToChangeDirection)
            {
                directionChangeTimer = 0;
                Vector3 dir = Vector3.zero;

                // A random turn from -1 to 1, to either side.
                dir.x = UnityEngine.Random.Range(-1f, 1f);

                // Forward plus right times x gives a turn of atan(x) from forward, so the range
                // -1..1 yields up to 45 degrees to either side.
                dir = _cachedHullHolderTransform.forward + _cachedHullHolderTransform.right * dir.x;

                LookToPoint(_cachedTransform.position + dir);
            }

            PlayerShip playerShip = SessionManager.Instance.PlayerShip;
            Planet currentPlanet = SessionManager.Instance.CurrentPlanet;
            SphereCollider currentShield = currentPlanet.GetCurrentShield();

            Vector3 vMyDir = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
            Vector3 vPlayerDir = currentPlanet.GetDirectionFromCenter(playerShip.CachedTransform.position);

            float distanceToPlayer = MathTools.DistanceOnSphere(vMyDir, vPlayerDir, currentShield.radius * currentPlanet._cachedTransform.localScale.x);

            if (distanceToPlayer <= m_stats.attackRange)
            {
                // Nothing in this class clears enemySpotted, so once it is set the wander branch
                // does not run again.
                enemySpotted = true;
                animator.SetBool("Spottedplayer", true);
            }
        }
        else
        {
            AnimatorStateInfo animatorState = animator.GetCurrentAnimatorStateInfo(0);
            currentSpeed = MathS.Lerp(currentSpeed, 0, Time.deltaTime * 5.0f);

            // The animator state name decides the switch, so the attack behaviour waits for the
            // spot animation to reach Kamikaze_attack.
            if (animatorState.IsName("Kamikaze_attack"))
            {
                SetStates(AI.STATE.ATTACK);
                RemoveStates(AI.STATE.MOVE);
            }
        }
    }

    protected override void OnAttack()
    {
        currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed * attackSpeedFactor, Time.deltaTime * 2.0f);

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        Vector3 dirTargetLookDir = _cachedTransform.position - playerShip.CachedTransform.position;

        dirTargetLookDir.Normalize();

        Vector3 lookDir = Vector3.zero;

        lookDir.x = Vector3.Dot(dirTargetLookDir, _cachedHullHolderTransform.right);
        lookDir.y = Vector3.Dot(dirTargetLookDir, _cachedHullHolderTransform.forward);

        LookToPoint(playerShip.CachedTransform.position);
        SetMoveDir(_cachedHullGraphicsTransform.forward);
    }

    public override void CheckCollision(GameObject other, float damage, bool isImmortal)
    {
        CollisionInfo collisionInfo = other.GetComponent<CollisionInfo>();

        if (collisionInfo != null)
        {
            DestroyableObject collidingObject = collisionInfo.targetObject;

            // This is an exact type comparison, so subclasses of PlayerShip fall through to the
            // base collision handling.
            if (collidingObject.GetType() == typeof(PlayerShip))
            {
                PlayerShip playerShip = collidingObject as PlayerShip;

                // Against an immortal player nothing happens here and the kamikaze survives.
                if (!playerShip.GetStats().isImmortal)
                {
                    // The damage parameter is subtracted, not the field; OnTriggerEnter passes the
                    // field value in.
                    playerShip.GetStats().shield -= damage;

                    playerShip.OnHit(base.transform, playerShip.GetStats().isImmortal);

                    m_stats.shield = 0;
                    m_stats.health = 0;

                    OnHit(playerShip.CachedTransform, isImmortal);
                }
            }
            else
            {
                base.CheckCollision(other, damage, isImmortal);
            }
        }
        else
        {
            base.CheckCollision(other, damage, isImmortal);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        CollisionInfo collisionInfo = collider.GetComponent<CollisionInfo>();

        if (collisionInfo != null)
        {
            if (collisionInfo.targetObject.GetType() == typeof(PlayerShip))
            {
                // Passes the player's own immortal flag as isImmortal, and only for targets whose
                // exact type is PlayerShip.
                CheckCollision(collider.gameObject, damage, collisionInfo.targetObject.GetStats().isImmortal);
            }
        }
    }
}
