/*
 * Steers a frigate AI toward a point 10 units to the player ship's right, projected onto the
 * planet, and eases its speed toward its stat speed. Its attack state does nothing.
 */
using UnityEngine;

public class Fregate : AI
{
    protected override void OnMove()
    {
        PlayerShip ship = SessionManager.Instance.PlayerShip;
        Planet planet = SessionManager.Instance.CurrentPlanet;
        Vector3 vSheriffPosition = ship.CachedTransform.position + ship.CachedTransform.right * 10.0f;
        vSheriffPosition = planet.CalculatePosition(vSheriffPosition);

        Vector3 dirToSheriff = vSheriffPosition - _cachedTransform.position;
        dirToSheriff.Normalize();

        SetMoveDir(dirToSheriff);
        currentSpeed = MathS.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);
    }

    protected override void OnAttack()
    {

    }

}
