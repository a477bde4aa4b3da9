/*
 * Menu camera that eases each frame toward a viewpoint on the player ship. SetTargetPoint picks a
 * pivot and its axes, and Config entries supply the position and look-at offsets in that frame.
 * Update lerps the position and slerps the rotation toward the result. Easing pauses while the
 * GoToHangar animation plays or while the look point is zero, which the hangar methods use to hand
 * the camera between animation and easing.
 */
using UnityEngine;


public class MainMenuCamera : MonoBehaviour
{

	public enum TargetPoint
	{
		HULL = 0,
		SHIELDS,
		ENGINE,
		WEAPON,
		SPECIAL,
		DEFENCES,
		NULL
	}
	public float defaultDistanceToTarget = 5.0f; // The distance from camera to hull.
	public float positionChangeSpeed = 2.0f;
	public Config[] pointConfigs;
	public static MainMenuCamera Instance;

	private Vector3 m_vLookAtPoint = Vector3.zero;
	private Transform cameraTransform;
	private Vector3 forward;
	private Vector3 positionOffset;
	private Vector3 lookAtOffset;
	private Vector3 right;
	private Vector3 up;

	Vector3 m_ReturnLookAtPoint;

	public TargetPoint debugPoint;
	private TargetPoint lastDebugPoint;

	private TargetPoint targetPoint;
	private Animation _animation;
	private void Awake ()
	{
		// The last MainMenuCamera to wake becomes the shared instance.
		Instance = this;
		cameraTransform = transform;
		// NULL sets no pivot, so the look point stays zero and Update idles until a real point is
		// chosen.
		SetTargetPoint (TargetPoint.NULL);
		_animation = animation;
	}

	public TargetPoint Target {get{return targetPoint;}}

	private void Update ()
	{
		if (m_vLookAtPoint == Vector3.zero || _animation.isPlaying)
			return;

		//Apply position offset
		Vector3 positionDesired = m_vLookAtPoint + forward * positionOffset.z + right * positionOffset.x + up * positionOffset.y;
		// Lerp with Time.deltaTime times speed moves a fixed fraction per frame: speed 2 at 60
		// frames per second closes about 3.3 percent of the gap.
		cameraTransform.position = Vector3.Lerp (cameraTransform.position, positionDesired, Time.deltaTime * positionChangeSpeed);

		//Apply Lookat
		
		Quaternion qRotation = Quaternion.LookRotation (- (cameraTransform.position -
		                                                 (m_vLookAtPoint + forward *
		                                                  lookAtOffset.z + right * lookAtOffset.x + up * lookAtOffset.y)).normalized);
		// Rotation eases three times as fast as position.
		cameraTransform.rotation = Quaternion.Slerp (cameraTransform.rotation,
		                                             qRotation,
		                                             Time.deltaTime * positionChangeSpeed * 3);
	}

	public void ReleaseAnimationTransform ()
	{
		cameraTransform.position = transform.position;
	}


	public void SetTargetPoint (TargetPoint point)
	{
		Config conf = GetConfig (point);
		if (point == TargetPoint.ENGINE)
		{
			// The engine pivot comes from the ship's engine slot, not from a Config.
			Transform pivot = SessionManager.Instance.PlayerShip.partSlots.engineSlot;
			if (pivot != null)
			{
				m_vLookAtPoint = pivot.position;
				forward= pivot.forward;
				up= pivot.up;
				right= pivot.right;
			}
		}
		else if (point == TargetPoint.HULL || point == TargetPoint.SHIELDS)
		{
			Transform pivot = conf.targetTransform;
			m_vLookAtPoint = pivot.position;
			// For hull and shields, the pivot's forward and right are swapped in the frame.
			forward= pivot.right;
			up= pivot.up;
			right= pivot.forward;
		}
		else if (point == TargetPoint.WEAPON)
		{
			Transform pivot = conf.targetTransform;
			m_vLookAtPoint = pivot.position;
			forward= pivot.forward;
			up= pivot.up;
			right= pivot.right;
		}
		else if (point == TargetPoint.DEFENCES)
		{
			m_vLookAtPoint = conf.targetTransform.position;
			forward= conf.targetTransform.forward;
			up= conf.targetTransform.up;
			right= conf.targetTransform.right;
		}
		// SPECIAL and NULL change no pivot; offsets are replaced only when a Config exists for the
		// point.
		if (conf != null)
		{
			positionOffset = conf.offset;
			lookAtOffset = conf.lookAtOffset;
		}
		targetPoint = point;

	}

	public Config GetConfig (TargetPoint point)
	{
		foreach (Config conf in pointConfigs)
		{
			if (conf.point == point)
			{
				return conf;
			}
		}
		return null;
	}
	[System.Serializable]
	public class Config
	{
		public TargetPoint point;
		public Transform targetTransform;
		public float distance = 5.0f; //The distance to Point, This acts like a zoom
		public Vector3 offset = Vector3.zero;
		public Vector3 lookAtOffset = Vector3.one;
	}

	public void StartHangarAnimation ()
	{
		_animation.Play ("GoToHangar");
	}

	public void GoToInitialScreen ()
	{
		// Saving the look point and zeroing it stops easing while the animation plays back at
		// speed -1.
		m_ReturnLookAtPoint = m_vLookAtPoint; //Keep the last setting
		m_vLookAtPoint = Vector3.zero;
		SingletonMonoBehaviour<NGUIManager>.singleton.CloseAllActiveWindows ();
		SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow ("Start Menu", true);
		_animation ["GoToHangar"].speed = -1f;
		_animation.Play ();
	}

	public void PrepareHangarAnimation ()
	{
		StartHangarAnimation ();
		// Speed 0 freezes the just-started animation until ContinueHangarAnimation sets speed 1.
		_animation ["GoToHangar"].speed = 0f;
	}

	public void ContinueHangarAnimation ()
	{
		// Restores the point saved by GoToInitialScreen, if there is one, so easing resumes.
		if (m_ReturnLookAtPoint != Vector3.zero)
		{
			m_vLookAtPoint = m_ReturnLookAtPoint;
		}
		_animation ["GoToHangar"].speed = 1f;
		_animation.Play ();
	}

	void OnLevelWasLoaded (int level)
	{
		SetTargetPoint (TargetPoint.HULL);
		// Outside the start menu, the camera jumps straight to the hull pose rather than easing
		// there.
		if(!SingletonMonoBehaviour<NGUIManager>.singleton.IsWindowActive("Start Menu"))
		{
			transform.position = m_vLookAtPoint + forward * positionOffset.z + right * positionOffset.x + up * positionOffset.y;
			transform.rotation = Quaternion.LookRotation (- (cameraTransform.position -
	                                                (m_vLookAtPoint + forward *
	                                                 lookAtOffset.z + right * lookAtOffset.x + up * lookAtOffset.y)).normalized);
        }

	}
}
