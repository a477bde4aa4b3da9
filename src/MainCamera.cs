/*
 * Orbits the camera around the current planet, pulling back as the player speeds up and turning to
 * look down at a point just ahead of the player. Start waits for the session, player and planet,
 * caches them and applies per-layer cull distances. FixedUpdate does nothing until that has
 * happened.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour
{
	protected PlayerShip				m_Player;
	private GameObject					playerArea = null;

	private Transform					_transform = null;
	private Transform					_parent = null;

	private Planet						currentPlanet = null;
	private Stats						playerStats = null;

	public  bool							isLayerCullingSpherical;
	public	float						distance = 5.0f;
	/// <summary>
	/// One cull distance per layer, copied to the camera in Start; a zero entry makes Unity use the
	/// far clip plane.
	/// </summary>
	public	float[]						layerCullings = new float[32];

	private Quaternion					currentRotation = Quaternion.identity;


	private IEnumerator Start()
	{
        while (SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null || SessionManager.Instance.CurrentPlanet == null)
        {
            yield return new WaitForEndOfFrame();
        }

        SessionManager.Instance.MainCamera = camera;
        m_Player = SessionManager.Instance.PlayerShip;
        camera.layerCullSpherical = camera.camera.layerCullSpherical = true;

		_transform = this.transform;
		_parent = _transform.parent;
		currentRotation = _transform.rotation;
		currentPlanet = SessionManager.Instance.CurrentPlanet;
		playerStats = m_Player.GetComponent<Stats>();

        transform.parent.up = Vector3.up;

        camera.layerCullDistances = layerCullings;

		yield return null;
	}


	private void FixedUpdate()
	{
		// Steps before Start has cached the planet, and the first one after, leave the camera where it is.
		if (playerArea == null)
		{
			if (currentPlanet != null)
			{
				playerArea = currentPlanet.gameObject;
			}
			return;
		}
		
		if (m_Player != null)
		{
			float speedRatio = 0;

            speedRatio = m_Player.GetCurrentSpeed() / m_Player.engine.GetSpeed();

			// Pull-back grows with the speed ratio; distance 5 at full engine speed puts the
			// parent 6 units from the centre.
			Vector3 cameraPosition = currentPlanet.GetCenter() - _transform.forward * (distance + speedRatio);

			_parent.position = cameraPosition;

			Vector3 direction = currentPlanet.GetDirectionFromCenter(m_Player.CachedTransform.position + m_Player.CachedTransform.forward * 2.0f);

            // Turns the camera's forward onto the reversed direction from the centre to a point
            // two units ahead of the player, and the slerp below eases into it.
            Quaternion rcameraRotation = Quaternion.FromToRotation(_transform.forward, -direction);

			currentRotation = Quaternion.Slerp(currentRotation, rcameraRotation * currentRotation, Time.deltaTime * 5.0f);
			_transform.rotation = currentRotation;
		}
	}
}
