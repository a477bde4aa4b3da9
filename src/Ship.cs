using System.Collections;
using UnityEngine;

/// <summary>
/// A ship that flies over the planet's shield sphere. Each physics step FixedUpdate turns the hull
/// holder toward the look direction, moves the ship along the move direction at currentSpeed, puts
/// it back at fCurrentDistanceFromShield from the planet's center (never below the shield) and
/// keeps its up axis pointing away from the center. Subclasses steer by setting the look and move
/// directions and the speed before they call base.FixedUpdate.
/// </summary>
public class Ship : DestroyableObject
{
	public string shipName = string.Empty;

	public GameObject hullGraphics;
	/// <summary>
	/// Carries the hull; its forward is the heading that the look direction turns.
	/// </summary>
	public GameObject shipHullHolder;
	public GameObject shieldImpactIndicator;

	public TriggerCollector closestTargetsCollector;

	public Color hitEffectHullColor = Color.red;
	public Color nonHitEffectHullColor = Color.white;

	protected Color hitEffectColor = Color.white;
	protected Color nonHitEffectColor = Color.white;
	/// <summary>
	/// 0 on a hit; the subclasses' FixedUpdate runs the flash while it climbs to 1.
	/// </summary>
	protected float timeToShowHitEffect = 1.0f;

	protected ParticlePlayer _cachedExplosionEffect;
	protected Transform _cachedHullHolderTransform;

	protected Planet currentPlanet;
	protected SphereCollider currentPlanetShield;
	/// <summary>
	/// Distance from the planet's center that the ship is kept at.
	/// </summary>
	protected float fCurrentDistanceFromShield;
	/// <summary>
	/// Shield radius in world units, the collider radius times the planet's x scale.
	/// </summary>
	protected float fCurrentShieldRadius;

	protected float currentSpeed;
	protected float moveSpeedFactor = 1.0f;
	protected bool isMoveCommandOn;
	protected bool isStarting;

	private Vector3 moveDir = Vector3.zero;
	/// <summary>
	/// In the ship's own plane: x along its right, y along its back (-forward).
	/// </summary>
	private Vector3 lookDir = Vector3.zero;

	public Transform CachedHullHolderTransform
	{
		get
		{
			if (_cachedHullHolderTransform == null)
				_cachedHullHolderTransform = shipHullHolder.transform;
			return _cachedHullHolderTransform;
		}
	}

	public bool IsStarting
	{
		get { return isStarting; }
		set { isStarting = value; }
	}

	public bool IsAlive()
	{
		return m_stats.health > 0.0f;
	}

	public float GetCurrentSpeed()
	{
		return currentSpeed;
	}

	public void SetCurrentSpeed(float speed)
	{
		currentSpeed = speed;
	}

	public void SetMoveSpeedFactor(float factor)
	{
		moveSpeedFactor = factor;
	}

	/// <summary>
	/// World direction to move in; Vector3.zero stops the ship where it is.
	/// </summary>
	public void SetMoveDir(Vector3 dir)
	{
		moveDir = dir;
	}

	public void MoveToPoint(Vector3 point)
	{
		moveDir = (point - CachedTransform.position).normalized;
	}

	/// <summary>
	/// dir is in the ship's plane: x along its right and y along its back, e.g. (0, -1) straight
	/// ahead. The hull keeps turning toward it until another direction is set.
	/// </summary>
	public void SetLookDir(Vector3 dir)
	{
		lookDir = dir;
	}

	public void LookToPoint(Vector3 point)
	{
		Vector3 toPoint = point - CachedTransform.position;
		lookDir = new Vector3(Vector3.Dot(CachedTransform.right, toPoint), Vector3.Dot(-CachedTransform.forward, toPoint), 0.0f);
	}

	/// <summary>
	/// Where one step at currentSpeed along the move direction takes the ship, on the sphere of
	/// radius fCurrentDistanceFromShield around the planet's center.
	/// </summary>
	public Vector3 CalculatePosition()
	{
		Vector3 vNext = CachedTransform.position + moveDir * (currentSpeed * Time.deltaTime);
		return currentPlanet.GetCenter() + currentPlanet.GetDirectionFromCenter(vNext) * fCurrentDistanceFromShield;
	}

	/// <summary>
	/// Back to full health and shield, standing still, with no hit flash; lives are not touched.
	/// </summary>
	public void ResetShip()
	{
		GetStats().Reset();
		currentSpeed = 0.0f;
		moveDir = Vector3.zero;
		lookDir = Vector3.zero;
		timeToShowHitEffect = 1.0f;
		OnResetShip();
	}

	protected virtual void OnResetShip()
	{
		if (shipHullHolder != null)
		{
			shipHullHolder.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the hull at the end of the frame, after this frame's hit handling.
	/// </summary>
	protected virtual IEnumerator DeactivateShip()
	{
		yield return new WaitForEndOfFrame();
		shipHullHolder.SetActive(false);
	}

	/// <summary>
	/// The blast of an exploding ship: every enemy in closestTargetsCollector takes its full shield
	/// as damage, one a frame. Player-side objects and those immune to area effects are spared.
	/// </summary>
	protected IEnumerator CreateAreaEffect()
	{
		DestroyableObject[] targets = closestTargetsCollector.collectedList.ToArray();
		foreach (DestroyableObject target in targets)
		{
			if (target == null || target.isImmuneToAreaEffect || target.GetStats().isPlayer)
			{
				continue;
			}
			target.CheckCollision(cachedGO, target.GetStats().GetMaxShieldValue(), target.GetStats().isImmortal);
			yield return null;
		}
	}

	/// <summary>
	/// Ships take damage on the shield and start the hit flash: the shield indicator while shield
	/// above the health part is left, the hull otherwise; below it, health follows the shield. A
	/// ship does not die here: its OnHit sees the shield at zero and handles the death once.
	/// </summary>
	public override void CheckCollision(GameObject other, float damage, bool isImmortal)
	{
		if (!isImmortal)
		{
			m_stats.shield -= damage;
			timeToShowHitEffect = 0.0f;
			if (shieldImpactIndicator != null && m_stats.shield > m_stats.health)
			{
				shieldImpactIndicator.SetActive(true);
			}
			m_stats.health = Mathf.Min(m_stats.health, m_stats.shield);
			OnHit(other.transform, isImmortal);
		}
	}

	protected virtual void FixedUpdate()
	{
		if (currentPlanet == null)
		{
			if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			{
				return;
			}
			currentPlanet = SessionManager.Instance.CurrentPlanet;
		}
		currentPlanetShield = currentPlanet.GetCurrentShield();
		fCurrentShieldRadius = currentPlanetShield.radius * currentPlanet._cachedTransform.localScale.x;
		if (fCurrentDistanceFromShield < fCurrentShieldRadius)
		{
			fCurrentDistanceFromShield = fCurrentShieldRadius;
		}

		Vector3 vLook = CachedTransform.right * lookDir.x - CachedTransform.forward * lookDir.y;
		if (vLook != Vector3.zero)
		{
			Transform holder = CachedHullHolderTransform;
			vLook.Normalize();
			// A half turn has no single axis, so it starts toward the right: the hull then turns
			// about the ship's up axis instead of rolling over.
			if (Vector3.Dot(holder.forward, vLook) < -0.99f)
			{
				vLook = holder.right;
			}
			Quaternion target = Quaternion.FromToRotation(holder.forward, vLook) * holder.rotation;
			holder.rotation = Quaternion.Slerp(holder.rotation, target, Time.deltaTime * m_stats.rotationSpeed);
		}

		CachedTransform.position = CalculatePosition();
		CachedTransform.rotation = Quaternion.FromToRotation(CachedTransform.up, currentPlanet.GetDirectionFromCenter(CachedTransform.position)) * CachedTransform.rotation;
	}
}
