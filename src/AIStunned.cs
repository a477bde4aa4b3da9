/*
 * Freezes a ship's own logic while it is stunned and drives it from outside. For timeToStunned
 * seconds the ship eases toward stunnedMoveSpeed, keeps getting its position from
 * CalculatePosition, and tumbles: the whole transform tumbles for a PlayerShip, and only the hull
 * graphics tumble for other ships. It then spends about two seconds slerping back upright against
 * the planet's outward direction. After that it re-enables the Ship component and destroys itself.
 * A BomberAI also has its beam stopped and is moved from ATTACK to MOVE as the stun begins.
 */
using UnityEngine;

public class AIStunned : MonoBehaviour
{
	public float timeToStunned = 10;
	public float stunnedMoveSpeed = 2;

	private Ship shipComp;
	private float startSpeed = 0;
	private float stunTimer = 0;
    /// <summary>
    /// Grows by half of deltaTime per step once the stun has run out, so it reaches 1 after about
    /// two seconds; it serves both as the recovery slerp factor and as the end condition.
    /// </summary>
    private float resetLerp = 0;
    private float angle = 0;

    void Start()
    {
		shipComp = GetComponent<Ship>();
		startSpeed = shipComp.GetCurrentSpeed();
        // A disabled MonoBehaviour receives no Update or FixedUpdate calls, so the ship's own
        // movement stops while this component moves it; it is switched back on only when recovery
        // finishes.
        shipComp.enabled = false;

        // Change during stun for bombers
        if (shipComp.GetType() == typeof(BomberAI))
        {
            // The exact type is compared, so subclasses of BomberAI are not matched here.
            BomberAI bomber = (BomberAI)shipComp;

            bomber.StopMainWeapon();
            bomber.RemoveStates(AI.STATE.ATTACK);
            bomber.SetStates(AI.STATE.MOVE);
        }
    }

    void FixedUpdate()
    {
        Planet basePlanet = SessionManager.Instance.CurrentPlanet;
		if (shipComp == null) { return; }

        // Eases speed toward stunnedMoveSpeed by 2*deltaTime of the gap per step; for example,
        // from 10 with deltaTime 0.02 it gives 10 + (2 - 10) * 0.04 = 9.68.
        shipComp.SetCurrentSpeed(Mathf.Lerp(shipComp.GetCurrentSpeed(), stunnedMoveSpeed, Time.deltaTime * 2));

		// The disabled ship no longer places itself, so its position is recomputed here on every
		// physics step.
		shipComp.gameObject.transform.position = shipComp.CalculatePosition();

        stunTimer += Time.deltaTime;
        if (stunTimer < timeToStunned)
        {
			if(shipComp.GetType() == typeof(PlayerShip))
			{
				shipComp.CachedTransform.Rotate(Vector3.right + Vector3.up, 1 * Time.deltaTime);

                // The target rotation tilts up halfway toward right, which is 45 degrees; slerping
                // by deltaTime each step chases a target that keeps moving, so the ship keeps
                // spinning.
                Quaternion rot = Quaternion.FromToRotation(shipComp.CachedTransform.up, shipComp.CachedTransform.transform.up + shipComp.CachedTransform.transform.right) * shipComp.CachedTransform.transform.rotation;
				shipComp.CachedTransform.rotation = Quaternion.Slerp(shipComp.CachedTransform.rotation, rot, Time.deltaTime);
			}
			else if(shipComp.hullGraphics)
			{
                angle = Mathf.LerpAngle(angle, angle, Time.deltaTime);
				// Keeps the ship's up along the planet's outward direction, so only the hull
				// graphics tumble and the ship stays on the surface.
				shipComp.transform.rotation = Quaternion.FromToRotation(transform.up, basePlanet.GetDirectionFromCenter(transform.position)) * transform.rotation;

                Quaternion rot = Quaternion.FromToRotation(shipComp.hullGraphics.transform.up, shipComp.hullGraphics.transform.up + shipComp.hullGraphics.transform.right) * shipComp.hullGraphics.transform.rotation;
				shipComp.hullGraphics.transform.rotation = Quaternion.Slerp(shipComp.hullGraphics.transform.rotation, rot, Time.deltaTime * 2);
			}
		}
		else
		{
            resetLerp += Time.deltaTime / 2;
			if(shipComp.hullGraphics)
			{
				if(shipComp.GetType() == typeof(PlayerShip))
				{
                    // Recovery for a player ship rotates its up back toward the outward direction
                    // at its current position.
                    Quaternion diff = Quaternion.FromToRotation(shipComp.transform.up, basePlanet.GetDirectionFromCenter(shipComp.CachedTransform.position)) * shipComp.transform.rotation;
                    shipComp.transform.rotation = Quaternion.Slerp(shipComp.transform.rotation, diff, resetLerp);
				}
				else
				{
					shipComp.transform.rotation = Quaternion.FromToRotation(transform.up, basePlanet.GetDirectionFromCenter(transform.position)) * transform.rotation;

                    // First the hull graphics' up is turned back onto the ship's up, and then the
                    // hull holder's forward is matched, so both tilt and heading are undone.
                    Quaternion rot = Quaternion.FromToRotation(shipComp.hullGraphics.transform.up, transform.up) * shipComp.hullGraphics.transform.rotation;
                    shipComp.hullGraphics.transform.rotation = Quaternion.Slerp(shipComp.hullGraphics.transform.rotation, rot, resetLerp);

                    if (shipComp.shipHullHolder != null)
                    {
                        Quaternion diff = Quaternion.FromToRotation(shipComp.hullGraphics.transform.forward, shipComp.shipHullHolder.transform.forward) * shipComp.hullGraphics.transform.rotation;
                        shipComp.hullGraphics.transform.rotation = Quaternion.Slerp(shipComp.hullGraphics.transform.rotation, diff, resetLerp);
                    }
				}
			}

            // Control passes back to the Ship only once recovery is complete, and then this stun
            // component removes itself.
            if (resetLerp >= 1)
            {
                shipComp.enabled = true;
                Destroy(this);
            }
		}
	}

	/// <summary>
	/// Only the stun timer is cleared, which extends the stun; resetLerp keeps any value it has
	/// already reached.
	/// </summary>
	public void Reset()
	{
		stunTimer = 0;
	}
}
