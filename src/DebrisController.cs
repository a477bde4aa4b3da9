/*
 * Singleton holder of a shared static debris list. The first instance is kept and later ones
 * destroy their GameObject. The kept instance's rigidbody is frozen and interpolated but not
 * kinematic.
 */
using UnityEngine;

using System.Collections.Generic;

public class DebrisController : MonoBehaviour
{
    private static DebrisController m_Instance = null;

	public static List<Debris> debrisList = new List<Debris>();

	void Awake ()
	{
		if (m_Instance != null)
		{
			// Returns at once so that a duplicate never touches the rigidbody settings.
			Destroy(gameObject);
			return;
		}
		else
		{
			m_Instance = this;
		}

        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        rigidbody.useGravity = false;
        rigidbody.isKinematic = false;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;

	}

    public static DebrisController Instance
    {
        get { return m_Instance; }
    }
}
