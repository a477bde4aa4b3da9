using UnityEngine;

/// <summary>
/// Jitters the position by a random offset each frame and reduces the intensity by the decay amount
/// per frame until it reaches zero.
/// </summary>
public class CameraShake : MonoBehaviour
{
	float shake_decay;
	float shake_intensity;

	private Vector3 	vOrig_position;
	private Quaternion 	vOrig_rotation;

	private void Update ()
	{
		if (Input.GetKey (KeyCode.Space))
		{
			Shake ();
		}
		if (shake_intensity > 0)
		{
			// The offsets add up and are never undone, so the camera drifts from where it started.
			transform.position += Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
		}
	}

	public void Shake (float intensity, float decay)
	{
		shake_intensity = intensity;
		shake_decay = decay;
	}

	public void Shake ()
	{
		shake_intensity = .3f;
		// 0.3 / 0.002 gives a shake of about 150 frames.
		shake_decay = 0.002f;
	}
}
