/*
 * Steers a diver enemy around the planet shield relative to the player ship on each move tick.
 * While the player has health left, it measures the distance along the shield sphere. A squadron
 * leader turns toward the player when farther than turnToPlayerRange, turns away when closer than
 * evadeFromPlayerRange, and otherwise keeps its heading. Every diver then hands off to the base
 * move. Once the player's health reaches zero, only the move direction is refreshed and the base
 * move is skipped.
 */
using UnityEngine;

public class HunterDiverAI : AI
{
    public float turnToPlayerRange = 20;
    public float evadeFromPlayerRange = 5;

    public float minDistanceToPrev = 3;
    private int slotIndex = -1;

    private Vector3 vPlayerDir;
    private Vector3 vMyDir;
    private PlayerShip playerShip;

    private float distanceToPlayer;
    private Vector3 vDirToPlayer;

    protected override void OnStart()
    {
        base.OnStart();
    }


    protected override void OnMove()
    {
        if (SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null)
        {
            return;
        }

        if (SessionManager.Instance.PlayerShip.GetStats().health > 0)
        {
            currentPlanetShield = SessionManager.Instance.CurrentPlanetShield;

            vPlayerDir = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter( SessionManager.Instance.PlayerShip.CachedTransform.position);
            vMyDir = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_cachedTransform.position);

            playerShip = SessionManager.Instance.PlayerShip;

            // The sphere radius is the shield radius times the planet's x scale, so distances are
            // in world units on the shield surface.
            distanceToPlayer = MathTools.DistanceOnSphere(vPlayerDir, vMyDir, currentPlanetShield.radius * currentPlanet._cachedTransform.localScale.x);

            if (isLeader)
            {
                currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);

                // m_MoveDir holds the hull's heading in the body's right/back plane, normalized to
                // unit length.
                m_MoveDir.x = Vector3.Dot(_cachedTransform.right, _cachedHullHolderTransform.forward);
                m_MoveDir.y = Vector3.Dot(-_cachedTransform.forward, _cachedHullHolderTransform.forward);
                m_MoveDir.Normalize();
                SetMoveDir(_cachedHullGraphicsTransform.forward);

                if (distanceToPlayer > turnToPlayerRange)
                {
                    vDirToPlayer = playerShip.CachedTransform.position - _cachedTransform.position;
                    // Projects the world offset onto the diver's right and back axes, giving a
                    // flat 2D look vector with zero z.
                    vDirToPlayer = new Vector3(Vector3.Dot(_cachedTransform.right, vDirToPlayer), Vector3.Dot(-_cachedTransform.forward, vDirToPlayer), 0f);
                    vDirToPlayer.Normalize();

                    SetLookDir(vDirToPlayer);
                }
                else if (distanceToPlayer < evadeFromPlayerRange)
                {
                    vDirToPlayer = playerShip.CachedTransform.position - _cachedTransform.position;

                    vDirToPlayer = new Vector3(Vector3.Dot(_cachedTransform.right, vDirToPlayer), Vector3.Dot(-_cachedTransform.forward, vDirToPlayer), 0f);

                    // Negating the offset points the look direction straight away from the player.
                    SetLookDir(-vDirToPlayer);
                }
            }

            base.OnMove();
        }
        else
        {
            SetMoveDir(_cachedHullGraphicsTransform.forward);
        }
    }

    protected override void OnDie()
    {
        // The squadron is rearranged before the base death handling runs.
        ReArrangeSquadron();
        base.OnDie();
    }

    public int GetSlot()
    {
        return slotIndex;
    }
}
