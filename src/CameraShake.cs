using UnityEngine;

/// <summary>
/// Jitters the position by a random offset from where the shake began each frame and reduces the
/// intensity by the decay amount per frame until it reaches zero, then puts the position back.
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
			transform.localPosition = vOrig_position + Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
			if (shake_intensity <= 0)
			{
				transform.localPosition = vOrig_position;
			}
		}
	}

	public void Shake (float intensity, float decay)
	{
		if (shake_intensity <= 0)
		{
			vOrig_position = transform.localPosition;
		}
		shake_intensity = intensity;
		shake_decay = decay;
	}

	public void Shake ()
	{
		if (shake_intensity <= 0)
		{
			vOrig_position = transform.localPosition;
		}
		shake_intensity = .3f;
		// 0.3 / 0.002 gives a shake of about 150 frames.
		shake_decay = 0.002f;
	}
}
