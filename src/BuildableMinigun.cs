/*
 * Twin-barrel variant of the buildable weapon. OnStart copies the current upgrade into both
 * turrets and makes this object their owner. FixedUpdate drives both turrets in lockstep: it picks
 * the first collected target, turns the base toward it, and fires only while the animator is in
 * its firing state.
 */
using UnityEngine;

public class BuildableMinigun : BuildableWeapon
{
	public WeaponBase secondTurretObject;
	public Transform turretBaseTransform;
	public Animator turretAnimator;

	/// <summary>
	/// Replaces the base OnStart without calling it, so no collector events are subscribed and
	/// UpdateStats does not run here; targets come only from polling in FixedUpdate.
	/// </summary>
	protected override void OnStart ()
	{
		UpgradeInfo upInfo = GetComponent<UpgradeInfo> ();
		if (upInfo != null)
		{
			UpgradeInfo.Upgrade defaultUpgrade = upInfo.GetCurrentUpgrade ();
			foreach (UpgradeInfo.Upgrade.UpgradeValue value in defaultUpgrade.values)
			{
				switch (value.valueName)
				{
				case "Dmg":
					secondTurretObject.damagePerBullet = value.upgradeValue;
					turretObject.damagePerBullet = value.upgradeValue;

					break;
				case "Speed":
					rotateSpeed = value.upgradeValue;
					break;
				case "Health":
					m_stats.health = value.upgradeValue;
					break;
				case "Rpm":
					secondTurretObject.fireRate = value.upgradeValue;
					turretObject.fireRate = value.upgradeValue;
					break;
				}
				if (defaultUpgrade.upgradeObject)
				{
					turretObject.defaultAmmo = defaultUpgrade.upgradeObject;
					secondTurretObject.defaultAmmo = defaultUpgrade.upgradeObject;
				}
			}
		}
		turretObject.Start ();
		secondTurretObject.Start ();
		// Automatic fire is off on both turrets, so FixedUpdate calls Shoot on them itself.
		turretObject.shootAutomatic = false;
		secondTurretObject.shootAutomatic = false;
		turretObject.SetOwner (gameObject);
		secondTurretObject.SetOwner (gameObject);
	}

	protected new void FixedUpdate ()
	{
		if (currentState == STATE.ACTIVATED)
		{
			//Only do something, if a targeting collector is assigned
			if (targetCollector != null
			    && turretObject.GetTarget == null
			    && secondTurretObject.GetTarget == null
			    && targetCollector.collectedList.Count > 0)
			{
				if (targetCollector.collectedList [0] != null)
				{
					turretObject.SetTarget (targetCollector.collectedList [0].gameObject);
					secondTurretObject.SetTarget (targetCollector.collectedList [0].gameObject);
					turretAnimator.SetBool ("Target", true);
				}
			}
			else if (targetCollector.collectedList.Count > 0 && turretObject.GetTarget != null
			         && secondTurretObject.GetTarget != null
			         && targetCollector.collectedList [0] != null)
			{
				Vector3 direction = targetCollector.collectedList [0].transform.position - _cachedTransform.position;
				direction.Normalize ();
				Vector3 localDir = Vector3.zero;
				Transform baseMesh = turretBaseTransform;
				
				// Dropping the component along the base's up axis keeps the turn in the base's own
				// plane; with up along world y, a direction of (0.6, 0.8, 0) becomes (0.6, 0, 0).
				localDir = (baseMesh.forward * Vector3.Dot (baseMesh.forward, direction) +
				            baseMesh.right * Vector3.Dot (baseMesh.right, direction));
				
				Quaternion rotation = Quaternion.FromToRotation (turretBaseTransform.forward, localDir) * turretBaseTransform.rotation;
				// RotateTowards limits the turn to rotationSpeed degrees per second from the
				// stats.
				turretBaseTransform.rotation = Quaternion.RotateTowards (turretBaseTransform.rotation, rotation,
				                                                         m_stats.rotationSpeed * Time.deltaTime);
				
				// Shots wait until animator layer 0 is in the Minigun_fire state, so aiming starts
				// before firing.
				if (turretAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Minigun_fire"))
				{
					turretObject.Shoot ();
					secondTurretObject.Shoot ();
				}
			}
			else
			{
				// Reached whenever neither acquiring nor tracking applies, for example when the
				// list is empty.
				turretObject.shootAutomatic = false;
				secondTurretObject.shootAutomatic = false;
				turretAnimator.SetBool ("Target", false);
				turretObject.SetTarget (null);
				secondTurretObject.SetTarget (null);
			}
		}
		else if (currentState == STATE.PLACING_IN)
		{
			
			// Same drag-to-touch placement as Buildable.Update.
			Camera cam = SessionManager.Instance.MainCamera;
			float sphereDist = Vector3.Distance (SessionManager.Instance.PlayerShip.transform.position,cam.transform.position);
			
			Touch touch = Input.GetTouch(draggingFinger);
			Vector3 worldPos = SessionManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, sphereDist));
			transform.position = worldPos;
		}
	}
}
