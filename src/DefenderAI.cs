/*
 * Defends a squadron leader as an escort AI, switching between MOVE and ATTACK states. OnStart
 * hooks the closest-targets collector so a target entering turns MOVE into ATTACK, and OnDie
 * unhooks it. In ATTACK the defender faces its target; while its leader is alive it flies forward
 * but heads back to the leader whenever it strays too far, and it drops to MOVE once the target is
 * out of attack range. If the leader is missing or dead, OnMove makes the player ship the target.
 * A projectile hit while not attacking makes the projectile's owner a target.
 */
using UnityEngine;

public class DefenderAI : AI
{
    public BomberAI defendable = null;
    public bool huntUntilTargetIsDead = false;
    private Transform defendPosition = null;
    private bool isDrifting = false;
    public float maxDistanceTodefendable = 5.0f;
    public float minDistanceToDefendable = 3.0f;
    public int defendSlot = -1;

    protected override void OnStart()
    {
        base.OnStart();

        // The collector is optional; the same two handlers are removed again in OnDie.
        if (closestTargetsCollector != null)
        {
            closestTargetsCollector.TargetAddEvent += OnPlayerEnter;
            closestTargetsCollector.TargetRemoveEvent += OnPlayerExit;
        }
    }
    /// <summary>
    /// Ignores which target entered; only a defender currently in MOVE is switched to ATTACK, so
    /// other states are left alone.
    /// </summary>
    private void OnPlayerEnter(DestroyableObject target)
    {
        if (IsInState(STATE.MOVE))
        {
            RemoveStates(STATE.MOVE);
            SetStates(STATE.ATTACK);
        }
    }
    /// <summary>
    /// Clears the target only while the leader is alive; a leaderless defender keeps its target.
    /// With attackTarget null, OnAttack skips all steering and only calls the base.
    /// </summary>
    private void OnPlayerExit(DestroyableObject target)
    {
        if (squardonLeader != null && squardonLeader.GetStats().health > 0.0f)
        {
            attackTarget = null;
        }
    }

    /// <summary>
    /// Empty override, so the base follow behaviour never runs for defenders.
    /// </summary>
    protected override void OnFollow()
    {
    }

    protected override void OnAttack()
    {
        Planet p = SessionManager.Instance.CurrentPlanet;
        if (attackTarget != null)
        {
            Vector3 vDirToAttackTarget = attackTarget.position - transform.position;
            vDirToAttackTarget.Normalize();

            // The look direction is expressed in the ship's own plane: x is the component along
            // right and y the component along back, so a target straight ahead gives (0, -1).
            Vector3 vLookAtDir = Vector3.zero;
            vLookAtDir.x = Vector3.Dot(CachedTransform.right, vDirToAttackTarget);
            vLookAtDir.y = Vector3.Dot(-CachedTransform.forward, vDirToAttackTarget);
            SetLookDir(vLookAtDir);

            Vector3 myDir = p.GetDirectionFromCenter(transform.position);

            if (squardonLeader != null && SquadronLeader.GetStats().health > 0.0f)
            {
                Vector3 leaderDir = p.GetDirectionFromCenter(squardonLeader.CachedTransform.position);
                Vector3 targetDir = p.GetDirectionFromCenter(attackTarget.position);

                // Both distances are arc lengths on a sphere whose radius is the shield radius
                // times the planet's x scale.
                float distToLeader = MathTools.DistanceOnSphere(myDir, leaderDir, p.GetCurrentShield().radius * p._cachedTransform.localScale.x);
                float distToTarget = MathTools.DistanceOnSphere(myDir, targetDir, p.GetCurrentShield().radius * p._cachedTransform.localScale.x);


                // Hysteresis: drifting starts beyond maxDistanceTodefendable and ends only once
                // back inside minDistanceToDefendable, e.g. 5 and 3 with the defaults, which
                // stops it toggling every frame at the boundary.
                if (distToLeader > maxDistanceTodefendable && !isDrifting)
                {
                    isDrifting = true;
                }

                if (isDrifting)
                {
                    MoveToPoint(squardonLeader.CachedTransform.position);

                    if (distToLeader < minDistanceToDefendable)
                    {
                        isDrifting = false;
                    }
                }
                else if (!isDrifting)
                {
                    // Not drifting: keep flying straight along the hull's forward.
                    SetMoveDir(_cachedHullGraphicsTransform.forward);
                }
                // Target beyond attackRange: return to MOVE. A new target entering the collector
                // switches the defender back to ATTACK.
                if (distToTarget > GetStats().attackRange)
                {
                    RemoveStates(STATE.ATTACK);
                    SetStates(STATE.MOVE);
                }
            }
            //out of group
            else
            {
                SetMoveDir(_cachedHullGraphicsTransform.forward);
            }
        }
        // Runs every frame, even without an attack target.
        base.OnAttack();
    }

    protected override void OnMove()
    {
        base.OnMove();
        // A null or dead leader makes the player ship the target.
        if(squardonLeader == null || squardonLeader.GetStats().health <= 0.0f)
        {
            AddTarget(SessionManager.Instance.PlayerShip);
            SetStates(STATE.ATTACK);
            RemoveStates(STATE.MOVE);
        }
    }

    public override void OnHit(Transform _transform, bool isImmortal)
    {
        // Reacts only when not already attacking and when the hitting object is not the current
        // target. Only projectiles whose owner has a DestroyableObject add a target. The base hit
        // handling always runs.
        if(attackTarget != _transform && !IsInState(STATE.ATTACK))
        {
            ProjectileBase projectile = _transform.GetComponent<ProjectileBase>();
            if (projectile != null)
            {
                GameObject owner = projectile.GetOwner();
                if (owner != null)
                {
                    DestroyableObject attacker = owner.GetComponent<DestroyableObject>();
                    if (attacker)
                    {
                        AddTarget(attacker);
                        RemoveStates(STATE.MOVE);
                        SetStates(STATE.ATTACK);
                    }
                }
            }
        }
        base.OnHit(_transform, isImmortal);
    }

    protected override void OnDie()
    {
        if (closestTargetsCollector)
        {
            closestTargetsCollector.TargetAddEvent -= OnPlayerEnter;
            closestTargetsCollector.TargetRemoveEvent -= OnPlayerExit;
        }
        base.OnDie();
    }
}
