/*
 * A temporary ship that holds itself on the planet's shield sphere, follows the heading of its
 * shipHullHolder, and registers with the session as the decoy while enabled. Start copies the
 * player's hull and turret meshes into two particle renderers. It also hooks the target collector
 * so every AI the collector adds is pointed at this decoy. FixedUpdate waits for the Buildable to
 * reach ACTIVATED, then counts down the lifetime and destroys the object when it runs out.
 */
using UnityEngine;

public class Decoy : Ship
{
	public Mesh defaultMeshForBottom = null;
	public Mesh defaultMeshForTop = null;
	public ParticleSystemRenderer topParticleSystem = null;
	public ParticleSystemRenderer bottomParticleSystem = null;
	public GameObject particleOnDestory;
	public float TTL = 15.0f;
	
	private Ship originalPlayerShip = null;
	private float timeToShow = 0;
	private Buildable buildableComponent = null;
	private GameObject particleOnDestroyInstance = null;
	
	
	void Start()
	{
		// The destruction effect is made up front as an inactive child and only switched on in
		// OnDestroy.
		if (particleOnDestory)
		{
			particleOnDestroyInstance = (GameObject)Instantiate(particleOnDestory);
			particleOnDestroyInstance.transform.parent = this.transform;
			particleOnDestroyInstance.transform.localPosition = Vector3.zero;
			particleOnDestroyInstance.SetActive(false);
		}
		
		base.OnStart();
		
		if (SessionManager.Instance == null)
		{
			return;
		}
		
			// Hooked only when a session exists; each AI target the collector adds afterwards gets
			// this decoy set on it.
			closestTargetsCollector.TargetAddEvent += PushDecoyToTarget;

			buildableComponent = GetComponent<Buildable>();

			PlayerShip ship = SessionManager.Instance.PlayerShip;

			MeshFilter meshFilter = ship.shipHull.GetComponent<MeshFilter>();

			// A mesh with more than one submesh is swapped for the default mesh; otherwise the
			// hull mesh itself is used.
			if (meshFilter.mesh.subMeshCount > 1)
			{
				bottomParticleSystem.mesh = defaultMeshForBottom;
			}
			else
			{
				bottomParticleSystem.mesh = meshFilter.mesh;
			}

			// The turret mesh is read from the grandparent of the player's main weapon.
			meshFilter = ship.mainWeapon.transform.parent.parent.GetComponent<MeshFilter>();

			if (meshFilter.mesh.subMeshCount > 1)
			{
				topParticleSystem.mesh = defaultMeshForTop;
			}
			else
			{
				topParticleSystem.mesh = meshFilter.mesh;
			}
		
		// Skipped when there is no session, which leaves the timer at zero.
		timeToShow = TTL;
	}
	
	
	void OnDisable()
	{
		SessionManager.Instance.decoyShip = null;
	}
	
	
	void OnEnable()
	{
        SessionManager.Instance.decoyShip = this;
	}
	
	
	void OnDestroy()
	{
		if (particleOnDestroyInstance)
			particleOnDestroyInstance.SetActive(true);
	}

    protected override void FixedUpdate()
    {
		if (SessionManager.Instance == null)
		{
			return;
		}

		Planet planet = SessionManager.Instance.CurrentPlanet;

		if (planet == null)
			return;

		if (buildableComponent != null && buildableComponent.CurrentState != Buildable.STATE.ACTIVATED)
		{
			return;
		}

        // Re-registered every active step, so the session points at this decoy again even if
        // another object took the slot.
        SessionManager.Instance.decoyShip = this;

		timeToShow -= Time.deltaTime;

		if (timeToShow <= 0)
		{
            // Destroy is deferred to the end of the frame, so this step still finishes its
            // movement.
            Destroy(this.gameObject);
		}

        Vector3 direction = planet.GetDirectionFromCenter(transform.position);

        float distance = planet.GetCurrentShield().radius * planet.transform.localScale.x;


        Quaternion rot = Quaternion.FromToRotation(transform.up, direction) * transform.rotation;
        transform.rotation = rot;

        Vector3 dir = Vector3.zero;

        // These are the components of the hull holder's forward along this object's forward and
        // right axes. Each lies between -1 and 1, giving a step of at most one unit along the
        // heading.
        dir.y = Vector3.Dot(shipHullHolder.transform.forward, transform.forward);
        dir.x = Vector3.Dot(shipHullHolder.transform.forward, transform.right);

        Vector3 targetPoint = transform.position + transform.forward * dir.y + transform.right * dir.x;

        // The point is pushed out along its direction from the centre to the shield radius times
        // the planet's x scale; radius 10 and scale 2 give 20.
        targetPoint = planet.GetDirectionFromCenter(targetPoint) * distance;

        // The lerp factor is step time times ship speed, so a higher speed closes more of the gap
        // each step.
        transform.position = Vector3.Lerp(transform.position, targetPoint, Time.deltaTime * m_stats.speed);
    }

    public void ShowTime (float _timeToShow)
    {
        timeToShow = _timeToShow;
    }

    private void PushDecoyToTarget(DestroyableObject target)
    {
        // The type test matches AI and any subclass of it.
        if (target.GetType().IsSubclassOf(typeof(AI)) || target.GetType() == typeof(AI))
        {
            AI ai = target as AI;
            ai.Decoy = this;
        }
    }


}
