/*
 * Drives a fighter that circles and strafes around its attack target on the planet's shield
 * sphere. OnMove flies forward until attackTarget is set, then switches to ATTACK. OnAttack builds
 * a look direction in the ship's plane and measures the distance to the target along the sphere.
 * Two one-second timers then switch, with a delay, between chasing forward and an in-range mode.
 * In range the fighter strafes left or right on random timers, adds a forward or backward push to
 * stay within a distance band, and blends the result into its move direction. Losing the target
 * returns it to MOVE.
 */
using System;
using UnityEngine;

public class HunterAI : AI
{
    public float minDistanceToPlayer = 5.0f;
    public float minStartToStrafe = 3.0f; 
    public float maxStartToStrafe = 5.0f;
    public float minStopStrafing = 1.0f; 
    public float maxStopStrafing = 2.0f;
    public int maxSameStrafeDirectionAttempts = 3;
	
    /// <summary>
    /// Counts down the wait before the next strafe direction is picked.
    /// </summary>
    public float startStrafing = 0.0f;
    private int StrafeDirectionAttempts = 0;
    private float stopStrafing = 0.0f;
    private float m_fStrafeDir = 0.0f;
    private bool m_bIsStrafing = false;
    private bool m_bTooClose = false;
    private float m_fLastStrafeDir = 0.0f;
    private Vector3 m_vCurrentMoveDir = Vector3.zero;
    
    private bool insideAttackRange = false;
    private float timerToChangeStrafe = 0.0f;
    private float timerToChangeChase = 0.0f;

    private Transform target;
    private SphereCollider planetShield;

    private Vector3 vDirToTarget;
    private Vector3 vDirPosition;
    private Vector3 vPosFromCenter;
    private Vector3 m_vLookDir;
    private Vector3 vTargetDir;
    private Vector3 vMyDir;
    private float distanceToTarget;
    private Vector3 m_vStrafeDir;
    private float toDirPossibility;

    protected override void OnAttack()
    {
        if (attackTarget != null)
        {
            //copy to a variable so we smooth
            currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed, Time.deltaTime);

            Planet p = SessionManager.Instance.CurrentPlanet;
            planetShield = p.GetCurrentShield();
            target = attackTarget;
            
            vDirToTarget = target.position - _cachedTransform.position;
            vDirToTarget.Normalize();

            // Steps one unit toward the target and projects that point onto the shield sphere
            // around the planet centre.
            vDirPosition = _cachedTransform.position + vDirToTarget;
            vPosFromCenter = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(vDirPosition);
            vDirPosition = p.GetCenter() + vPosFromCenter * planetShield.radius;

            // This vector points from the projected point back to the ship, so x is negated and y
            // taken along forward. The result uses the usual look convention: x along right and y
            // along back, toward the target.
            vDirToTarget = _cachedTransform.position - vDirPosition;
            vDirToTarget.Normalize();
            m_vLookDir = vDirToTarget;

            m_vLookDir.x = Vector3.Dot(_cachedTransform.right, vDirToTarget) * -1.0f;
            m_vLookDir.y = Vector3.Dot(_cachedTransform.forward, vDirToTarget);
            m_vLookDir.Normalize();



            vTargetDir = p.GetDirectionFromCenter(attackTarget.position);
            vMyDir = p.GetDirectionFromCenter(_cachedTransform.position);

            // Arc length on a sphere of shield radius times the planet's x scale.
            distanceToTarget = MathTools.DistanceOnSphere(vTargetDir, vMyDir, planetShield.radius * p._cachedTransform.localScale.x);

            // Entering the in-range mode takes 1 s inside attackRange, during which speed is
            // lerped toward zero by the remaining timer. Leaving it takes 1 s outside attackRange.
            if (distanceToTarget < m_stats.attackRange)
            {
                timerToChangeChase = 1.0f;
                timerToChangeStrafe -= Time.deltaTime;
                insideAttackRange = (timerToChangeStrafe <= 0.0f) ? true : false;
                if (!insideAttackRange)
                    currentSpeed = MathS.Lerp(0.0f, currentSpeed, timerToChangeStrafe);
            }
            else
            {
                timerToChangeStrafe = 1.0f;
                timerToChangeChase -= Time.deltaTime;
                insideAttackRange = (timerToChangeChase <= 0.0f) ? false : true;
            }
            if (insideAttackRange)
            {
                //normal movement
                currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);

                m_vStrafeDir = Vector3.zero;

                if (startStrafing > 0.0f)
                {
                    startStrafing -= Time.deltaTime;
                }
                else
                {
                    // The int overload returns 0 to 99, so 51 to 99 (49 values) strafe one way and
                    // 0 to 50 the other.
                    toDirPossibility = UnityEngine.Random.Range(0, 100);
                    if(toDirPossibility > 50.0f)
                    {
                        m_fStrafeDir = 1.0f;
                    }
                    else
                    {
                        m_fStrafeDir = -1.0f;
                    }

                    if (m_fLastStrafeDir == m_fStrafeDir)
                    {
                        StrafeDirectionAttempts++;
                    }
                    else
                    {
                        StrafeDirectionAttempts = 0;
                    }


                    // With the defaults, the next pick comes after 3 to 5 s and the strafe lasts 1
                    // to 2 s of that.
                    startStrafing = UnityEngine.Random.Range(minStartToStrafe, maxStartToStrafe);
                    stopStrafing = UnityEngine.Random.Range(minStopStrafing, maxStopStrafing);
                    m_bIsStrafing = true;

                }

                if(m_bIsStrafing)
                {
                    // The strafe direction is the hull holder's right, signed, in ship-plane
                    // coordinates (x right, y back).
                    m_vStrafeDir.x = Vector3.Dot(_cachedHullHolderTransform.right * m_fStrafeDir, _cachedTransform.right);
                    m_vStrafeDir.y = Vector3.Dot(_cachedHullHolderTransform.right * m_fStrafeDir, -_cachedTransform.forward);
                    m_vStrafeDir.z = 0.0f;

                    stopStrafing -= Time.deltaTime;
                    if (stopStrafing <= 0.0f)
                    {
                        m_bIsStrafing = false;
                    }
                }


                // Distance band: below minDistanceToPlayer the fighter backs off until it is
                // beyond attackRange/2, and it pushes forward only beyond attackRange/3. With
                // attackRange 20, it backs off under 5 until past 10 and advances past about 6.7.
                if (distanceToTarget < minDistanceToPlayer)
                {
                    m_bTooClose = true;
                }
                else if (distanceToTarget > m_stats.attackRange / 2 && m_bTooClose)
                {
                    m_bTooClose = false;
                }
                //if far away, move forward
                else if (!m_bTooClose && distanceToTarget > m_stats.attackRange / 3)
                {
                    m_vStrafeDir += m_vLookDir;
                }
                //if to close, move back
                if (m_bTooClose)
                {
                    m_vStrafeDir -= m_vLookDir;
                }
                // Stays zero when neither strafing nor pushing.
                m_vStrafeDir.Normalize();

                // Blends the move direction over about a second to avoid sudden turns. Like the look
                // direction it lies in the ship's plane (x along right, y along back), so it is turned
                // into a world direction to move along.
                m_vCurrentMoveDir = MathS.Vector3Lerp(m_vCurrentMoveDir, m_vStrafeDir, Time.deltaTime);
                SetMoveDir(_cachedTransform.right * m_vCurrentMoveDir.x - _cachedTransform.forward * m_vCurrentMoveDir.y);
            }
            //move around to getclose
            else
            {
                // Outside the in-range mode, fly straight ahead to close in; the look direction is
                // still set.
                SetMoveDir(_cachedHullGraphicsTransform.forward);
            }

            SetLookDir(m_vLookDir);
        }
        // Without a target, return to MOVE.
        if (attackTarget == null)
        {
            RemoveStates(STATE.ATTACK);
            SetStates(STATE.MOVE);
        }
    }

    protected override void OnMove()
    {
        //drift until enemy spotted
        if (attackTarget != null)
        {
            RemoveStates(STATE.MOVE);
            SetStates(STATE.ATTACK);
        }
        else
        {
            SetMoveDir(_cachedHullGraphicsTransform.forward);
        }
    }
}
