/*
 * Keeps an object hovering just above a ground body, easing it toward the surface and turning its
 * up axis to the surface normal every frame. The ground comes from the "Ground" tag at start, or
 * from the session's current planet when no tagged object exists. Each Update casts a ray from the
 * object toward the ground's centre, limited to their distance. The rotation from the object's up
 * axis to the hit normal is stored for GetSurfaceOrientation.
 */
using System;
using UnityEngine;

public class HoverOverSurface : MonoBehaviour
{
	private Quaternion m_qSurfaceOrientation;

	private GameObject m_playArea;

	private void Start()
	{
		this.m_playArea = GameObject.FindGameObjectWithTag("Ground");
	}

	private void Update()
	{
		if (this.m_playArea == null)
		{
			// The planet is adopted and the raycast is skipped for this frame only; later frames
			// use the planet.
			this.m_playArea = SessionManager.Instance.CurrentPlanet.gameObject;
			return;
		}
		RaycastHit raycastHit = default(RaycastHit);
		Vector3 rayDirection = this.m_playArea.transform.position - base.gameObject.transform.position;
		rayDirection.Normalize();
		float maxDistance = Vector3.Distance(base.gameObject.transform.position, this.m_playArea.transform.position);
		Vector3 targetPosition = base.gameObject.transform.position;
		// 1024 is bit 10, so only colliders on layer 10 are hit.
		int layerMask = 1024;
		if (Physics.Raycast(base.gameObject.transform.position, rayDirection, out raycastHit, maxDistance, layerMask))
		{
			this.m_qSurfaceOrientation = Quaternion.FromToRotation(base.gameObject.transform.up, raycastHit.normal);
			float upRightAngle = Vector3.Angle((base.gameObject.transform.up + base.gameObject.transform.right).normalized, raycastHit.normal);
			float upForwardAngle = Vector3.Angle((base.gameObject.transform.up + base.gameObject.transform.forward).normalized, raycastHit.normal);
			float normalDotRight = Vector3.Dot(raycastHit.normal, base.gameObject.transform.right);
			float normalDotForward = Vector3.Dot(raycastHit.normal, base.gameObject.transform.forward);
			Vector3 hitDirection = raycastHit.point - base.gameObject.transform.position;
			hitDirection.Normalize();
			// The target sits one unit short of the hit point along the ray: a hit 6 units away
			// gives a target 5 units from the object.
			targetPosition = raycastHit.point - hitDirection;
			Vector3 debugDirection = (base.gameObject.transform.forward - raycastHit.normal + base.gameObject.transform.up).normalized;
			Vector3 eulerAngles = base.gameObject.transform.rotation.eulerAngles;
			// Lerp by deltaTime*5 closes about a sixth of the gap per frame at 30 fps (0.033*5 ≈
			// 0.17), so the object eases in rather than snapping.
			base.gameObject.transform.position = Vector3.Lerp(base.gameObject.transform.position, targetPosition, Time.deltaTime * 5f);
			// Prepending the rotation from the current up axis to the normal tilts the object onto
			// the surface while keeping its heading.
			base.transform.rotation = Quaternion.FromToRotation(base.transform.up, raycastHit.normal) * base.transform.rotation;
			eulerAngles.x += eulerAngles.x - upRightAngle * normalDotRight;
			eulerAngles.z += eulerAngles.z - upForwardAngle * normalDotForward;
			Debug.DrawLine(base.gameObject.transform.position, base.gameObject.transform.position + debugDirection, Color.green);
			Debug.DrawLine(base.gameObject.transform.position, base.gameObject.transform.position + raycastHit.normal, Color.red);
		}
	}

	public Quaternion GetSurfaceOrientation()
	{
		return this.m_qSurfaceOrientation;
	}
}
