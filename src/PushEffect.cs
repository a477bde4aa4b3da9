using UnityEngine;

/// <summary>
/// Added by the Push weapon to an enemy it reaches: slides the enemy over the planet, away from the
/// player ship, at the push force in units per second, slowing to a stop over pushTime.
/// </summary>
public class PushEffect : MonoBehaviour
{
	private const float pushTime = 1.0f;

	private float pushForce = 0.0f;
	private float timer = 0.0f;
	private Vector3 pushDir = Vector3.zero;

	void Awake()
	{
		Reset();
	}

	/// <summary>
	/// Starts the push again, away from where the player ship is now.
	/// </summary>
	public void Reset()
	{
		timer = pushTime;
		Vector3 fromCenter = (transform.position - SessionManager.Instance.CurrentPlanet.GetCenter()).normalized;
		pushDir = transform.position - SessionManager.Instance.PlayerShip.transform.position;
		// Only the part along the surface counts, so the enemy keeps its height over the planet.
		pushDir = (pushDir - fromCenter * Vector3.Dot(pushDir, fromCenter)).normalized;
	}

	public void SetPushForce(float force)
	{
		pushForce = force;
	}

	void Update()
	{
		if (timer <= 0.0f)
		{
			return;
		}
		timer -= Time.deltaTime;
		float speed = pushForce * Mathf.Clamp01(timer / pushTime);
		Vector3 center = SessionManager.Instance.CurrentPlanet.GetCenter();
		float height = (transform.position - center).magnitude;
		Vector3 moved = transform.position + pushDir * (speed * Time.deltaTime) - center;
		transform.position = center + moved.normalized * height;
	}
}
