/*
 * Drives a pickup that first jumps off the planet, then slides over the shield surface toward the
 * player until touched or until its optional timer runs out. Start records the launch time and
 * height and starts DoJumpMovement. That coroutine calls MoveBox each physics step until the box
 * falls back to the shield radius, then hands over to UpdateSuction. UpdateSuction ticks the timer
 * and calls MoveBoxTowardsPlayer each physics step while the object is active. Pickup happens in
 * OnTriggerEnter through OnBonus, and the object is deactivated rather than destroyed, so OnEnable
 * can relaunch it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (BoxCollider))]
public class BonusBox : MonoBehaviour {
	public float speed = 8.0f;
	public float pickupDistance = 5.0f;
	public string onPickupSFXID = "PickUp";
	
	public PickUpTimer timer;
	
	protected float jumpStartTime;
	public float currentDistanceFromShield = 0.0f;

	public GameObject graphicsHolder;

	private Vector3 moveVelocity;
	private float startingHeight;
	private bool jumpMovement = false;
	private float moveTime = 0.05f;
	private float pickupTimer = 0.0f;
	private PlayerShip playerShip;
	public ParticleSystem disappearParticle;
	private Transform _cachedTransform;



	private Transform _cachedGraphicsTransform;

	private Vector3 vDirToPlayer;
	private Vector3 vSteer;
	private Planet currentPlanet;
	private GameObject cachedGameObject;
	private Vector3 vDirFromPlanetCenter;
	private Vector3 vPlayerDirFromCenter;
	private Vector3 vMyDirFromCenter;
	private float distanceToPlayer;
	private Vector3 vPosition;
	private float jumpTime;
	private float jumpHeight;
	private Vector3 vDirForward;
	private Vector3 vNextPosition;
	private Vector3 vDirToCenter;
	private float distanceToCenter;
	private Vector3 vNextoPosition;
	private Quaternion fromTo;
	private Vector3 vNewPosition;
	private Vector3 vDistance;
	private float actualDistanceToCenter;	
	
	
	/// <summary>
	/// Awake requires graphicsHolder to be assigned. The particle instance is created once,
	/// parented to the box, and kept inactive until the pickup timer nears its end.
	/// </summary>
	void Awake()
	{
		_cachedTransform = transform;
		_cachedGraphicsTransform = graphicsHolder.transform;
		cachedGameObject = gameObject;		

		SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(onPickupSFXID);

		if(disappearParticle != null)
		{
			disappearParticleInstance = (ParticleSystem)Instantiate(disappearParticle);
			disappearParticleInstance.gameObject.SetActive(false);
			disappearParticleInstance.transform.parent = transform;
			disappearParticleInstance.transform.localPosition = Vector3.zero;
			disappearParticleInstance.transform.localRotation = Quaternion.identity;
		}
	}
	
	void Start()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;	
		
		jumpStartTime = Time.time;
		currentPlanet = SessionManager.Instance.CurrentPlanet;
		Vector3 center = currentPlanet.GetCenter ();
		// The jump height in MoveBox is added to this launch radius, so the box rises from where
		// it spawned rather than from the planet centre.
		startingHeight = Vector3.Distance (_cachedTransform.position, center);
		jumpMovement = true;
		StartCoroutine (DoJumpMovement ());

	}

	/// <summary>
	/// Calling Start here restarts the jump each time a pooled box is re-enabled. On first
	/// activation the planet is not yet known and Unity's own Start starts the jump, once.
	/// </summary>
	void OnEnable()
	{
		if (currentPlanet != null)
			Start ();
		if(disappearParticleInstance != null)
		{
			disappearParticleInstance.Stop(true);		
		}
	}
	
	public Transform CachedTransform {
		get {
			return _cachedTransform;
		}
	}
	
	public GameObject CachedGameObject {
		get {
			return cachedGameObject;
		}
	}
	


	void MoveBoxTowardsPlayer()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;	
		
		// Snaps the box onto the shield sphere first; the radius used throughout is the shield
		// collider radius times the planet's x scale.
		vDirFromPlanetCenter = currentPlanet.GetDirectionFromCenter (_cachedTransform.position);
		_cachedTransform.position = vDirFromPlanetCenter * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;		
		
		if (playerShip == null)
			playerShip = SessionManager.Instance.PlayerShip;

		vPlayerDirFromCenter = currentPlanet.GetDirectionFromCenter (playerShip.CachedTransform.position);		
		vMyDirFromCenter = currentPlanet.GetDirectionFromCenter (_cachedGraphicsTransform.position);		
		distanceToPlayer = MathTools.DistanceOnSphere (vPlayerDirFromCenter, vMyDirFromCenter, currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x);		
		// Smoothing time for SmoothDamp: 6.5 s gives a slow drift when far, and 0.2 s within
		// pickupDistance gives a quick snap. With pickupDistance 5, a player 4 units away on the
		// sphere gets the fast value.
		moveTime = 6.5f;

		if (distanceToPlayer < pickupDistance) 
		{
			moveTime = 0.2f;
		}

		// Keeps only the parts of the offset to the player along the box's forward and right axes,
		// dropping the radial part. The shifted point is then projected back onto the shield
		// sphere before SmoothDamp, whose velocity lives in moveVelocity between calls.
		vDirToPlayer = playerShip.CachedTransform.position - _cachedTransform.position;	
		vSteer = Vector3.zero;
		vSteer.y = Vector3.Dot (_cachedTransform.forward, vDirToPlayer);	
		vSteer.x = Vector3.Dot (_cachedTransform.right, vDirToPlayer);
		vSteer = _cachedTransform.forward * vSteer.y + _cachedTransform.right * vSteer.x;
		vPosition = _cachedTransform.position + vSteer;
		vPosition = currentPlanet.GetDirectionFromCenter (vPosition) * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;
		_cachedTransform.position = Vector3.SmoothDamp (_cachedTransform.position, vPosition, ref moveVelocity, moveTime);
	}
	
	/// <summary>
	/// One step of the jump: the box heads along its forward axis while its target radius is
	/// startingHeight plus the ballistic height.
	/// </summary>
	void MoveBox()
	{
		jumpTime = Time.time - jumpStartTime;	
		// jumpHeight follows v*t - 4.905*t^2 with t the jumpTime. With speed 8, it peaks near 3.26 at
		// t = 0.82 s and returns to 0 near t = 1.63 s.
		jumpHeight = (speed * jumpTime) + (.5f * -9.81f * jumpTime * jumpTime);
		
		vDirForward = _cachedTransform.forward * 2.0f;
		vNextPosition = _cachedTransform.position + vDirForward;
		vDirToCenter = currentPlanet.GetDirectionFromCenter (_cachedTransform.position);
		distanceToCenter = startingHeight + jumpHeight;
			
		vNextoPosition = _cachedTransform.position + vDirForward;
		vDirToCenter = currentPlanet.GetDirectionFromCenter (vNextPosition);
		// The point two units ahead is pushed out to the jump radius, and the box turns toward it;
		// position itself eases toward the unprojected point ahead.
		vNextPosition = vDirToCenter * distanceToCenter;	
		
		fromTo = Quaternion.FromToRotation (_cachedTransform.forward, (vNextPosition - _cachedTransform.position).normalized) * _cachedTransform.rotation;
		_cachedTransform.rotation = Quaternion.Slerp (_cachedTransform.rotation, fromTo, Time.deltaTime * 5.0f);
		vNewPosition = Vector3.Lerp(_cachedTransform.position, vNextoPosition, Time.deltaTime * 5.0f);
		_cachedTransform.position = vNewPosition;
		
		vDistance = vDirToCenter * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;
		actualDistanceToCenter = Vector3.Distance (currentPlanet.GetCenter (), _cachedTransform.position);

		// The jump ends only once both the intended radius and the real distance to the centre are
		// at or inside the shield radius.
		if (distanceToCenter <= vDistance.magnitude && actualDistanceToCenter <= vDistance.magnitude) {
			jumpMovement = false;	
		}

	}

	/// <summary>
	/// The timer is reset before the jump, so its countdown covers only the suction phase that
	/// follows, when it is ticked.
	/// </summary>
	IEnumerator DoJumpMovement()
	{
		if(timer.enable)
			timer.Init();
		while(jumpMovement){
			MoveBox();
			yield return new WaitForFixedUpdate();
		}
		StartCoroutine(UpdateSuction());
		
	}

	protected virtual void OnDeactivate()
	{
		cachedGameObject.SetActive (false);
	}

	private ParticleSystem disappearParticleInstance;

	/// <summary>
	/// Runs until the object is deactivated, by pickup or by timeout.
	/// </summary>
	IEnumerator UpdateSuction()
	{
		
		while (cachedGameObject.activeSelf) {

			if(timer.enable)
			{
				timer.TimerTick();
				// At zero the box is hidden; in the last three seconds the disappear particle
				// starts once, since the isPlaying check prevents restarting it every step.
				if(timer.CurrentTime <= 0.0f)
					OnDeactivate();
				else if(timer.CurrentTime <= 3.0f)
				{
					if(disappearParticleInstance != null && !disappearParticleInstance.isPlaying)
					{
						disappearParticleInstance.gameObject.SetActive(true);
						disappearParticleInstance.Play(true);
					}
				}
					
			}

			MoveBoxTowardsPlayer ();
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Virtual so derived boxes can apply their bonus; the sound is played from the pool prepared
	/// in Awake.
	/// </summary>
	public virtual void OnBonus()
	{
		SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(onPickupSFXID, _cachedTransform.position);
		cachedGameObject.SetActive(false);
		
	}

	/// <summary>
	/// Only colliders whose CollisionInfo points at an object carrying a PlayerShip collect the
	/// box.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		
		CollisionInfo target = other.GetComponent<CollisionInfo>();
		if (target != null && target.targetObject != null) 
		{
			PlayerShip player = target.targetObject.GetComponent<PlayerShip>();
			if(player != null)
			{
				OnBonus ();
			}
		}
	}

	/// <summary>
	/// Countdown from timeToPickUp; CurrentTime goes negative once time runs out, which
	/// UpdateSuction treats as expiry.
	/// </summary>
	[System.Serializable]
	public class PickUpTimer
	{
		public bool enable = false;
		public float timeToPickUp;
		private float timer;
		
		public void Init()
		{
			timer = timeToPickUp;
		}
		
		public void TimerTick()
		{
			timer -= Time.deltaTime;
		}
		public float CurrentTime
		{
			get
			{
				return timer;
			}
		}
	};

}
