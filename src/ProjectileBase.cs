/*
 * Shared behaviour for projectiles that travel over the current planet's surface. Awake caches
 * components, makes the rigidbody kinematic and frozen, pools the ricochet sound and hit particle,
 * and seeds the per-weapon kill counters in PlayerPrefs. OnEnable starts the lifetime clock. Each
 * FixedUpdate expires the projectile after TTL, steps its particles by hand, turns it upright to
 * the planet, moves it along its heading and pins it to a sphere of radius startDistance around
 * the planet centre. Hits arrive through OnTriggerEnter and DoDamage, and every end of life goes
 * through Remove.
 */
using UnityEngine;

//20130719 v10

public class ProjectileBase : MonoBehaviour
{
    public float moveSpeed = 2f;
    /// <summary>
    /// Lifetime in seconds, counted from OnEnable or Init; zero or less turns expiry off.
    /// </summary>
    public float TTL = 2f;

    public float defaultDamage = 4f;

    public float defaultDamageToShield = 2.0f;

    public float killRange = 5f;

    /// <summary>
    /// Scales each movement step in FixedUpdate; subclasses and SetSpeedFactor change it.
    /// </summary>
    public float speedFactorIncrease = 1;

    private float time = -1;

    public delegate void DestroyDelegate(ProjectileBase projectile);
    /// <summary>
    /// When anything subscribes, Remove raises this event instead of destroying the object.
    /// </summary>
    public event  DestroyDelegate OnDestroyEvent;

    /// <summary>
    /// When true, DoDamage leaves the projectile alive after a hit.
    /// </summary>
    public bool penetrating;

    public GameObject onHitParticle;
    public GameObject projectileHolder;
    //20130723 v2
    public bool areaEffect;
    public GameObject areaEffectParticle;
	
	//20130719
	public TriggerCollector targetCollector;
	
    //20130419 v6
    public DamageContainer[] damageContainer;
    public DamageContainer[] shieldDamageContainer;
    public string blastSoundID;
    public string onHitSoundID;

    //20130926 v1
    public ParticleSystem  m_particleSystem;

    private Vector3 m_vDir;

    protected GameObject owner;
    /// <summary>
    /// The radius from the planet centre that FixedUpdate pins the projectile to. It starts at 0,
    /// so without SetDistance every step moves the projectile onto the centre.
    /// </summary>
    private float startDistance;
    protected Transform target;
    protected UpgradeInfo upgradeInfo;
    protected float damageUpgrade = 0;
    protected bool TTLActivated = false;
    protected float timeStarted = 0;
    private Vector3 velo = Vector3.zero;

    //20130630 v12
    private Transform trailParentCache = null;

    //20130630 v13
    private ParticleSystem[] particles;

    protected Planet currentPlanet;
    private SphereCollider planetShield;

    protected Transform _cachedTransform;
    protected Transform _cachedHolderTransform;

    //20130706
    protected Transform onHitParticleTransform = null;

    //20130724 v3
    private float particleSimulateTime = 0;

    private Vector3 vCurrentPlanetCenter;
    private Vector3 vDirFromPlanet;

    private float yDir;
    private float xDir;

    protected Vector3 vNewPosition;

    private Vector3 vLookDir;

    private GameObject cachedGameObject;

    //20130719 v2
    private WeaponBase.TYPE ownerWeaponType;

    /// <summary>
    /// PlayerPrefs keys for per-weapon kill counts; Awake creates any missing key with 0.
    /// </summary>
    protected const string BREWSTERKILLID = "Brewster_KillID";
    protected const string REPEATERKILLID = "Repeater_KillID";
    protected const string SCATTERKILLID = "Scatter_KillID";
    protected const string BAZOOKAKILLID = "Bazooka_KillID";
    protected const string TESLAKILLID = "TESLA_KillID";
    protected const string RAILGUNKILLID = "Railgun_KillID";

    void Awake ()
    {
        _cachedTransform = transform;
        cachedGameObject = gameObject;

        if (projectileHolder != null)
        {
            _cachedHolderTransform = projectileHolder.transform;
        }

        // Emission stays off until OnEnable switches it on.
        if (m_particleSystem == null) {
            m_particleSystem = GetComponentInChildren<ParticleSystem>();
        }
        if (m_particleSystem) {
            m_particleSystem.enableEmission =  false;
        }

        if(rigidbody)
        {
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            rigidbody.isKinematic = true;
        }

        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Richochet");

        if(onHitParticle != null && ParticlePool.Instance != null)
        {
            // Registers a pool of 10 players under the prefab's name, the key GetParticle uses
            // later.
            ParticlePool.Instance.AddParticlePlayer(onHitParticle.name,onHitParticle.GetComponent<ParticlePlayer>(),10);
        }

        if(!PlayerPrefs.HasKey(BREWSTERKILLID))
        {
            PlayerPrefs.SetInt(BREWSTERKILLID,0);
        }
        if(!PlayerPrefs.HasKey(REPEATERKILLID))
        {
            PlayerPrefs.SetInt(REPEATERKILLID,0);
        }
        if(!PlayerPrefs.HasKey(SCATTERKILLID))
        {
            PlayerPrefs.SetInt(SCATTERKILLID,0);
        }
        if(!PlayerPrefs.HasKey(BAZOOKAKILLID))
        {
            PlayerPrefs.SetInt(BAZOOKAKILLID,0);
        }
        if(!PlayerPrefs.HasKey(TESLAKILLID))
        {
            PlayerPrefs.SetInt(TESLAKILLID,0);
        }
        if(!PlayerPrefs.HasKey(RAILGUNKILLID))
        {
            PlayerPrefs.SetInt(RAILGUNKILLID,0);
        }
    }


    protected virtual void OnStart()
    {
    }

    void Start()
    {
        OnStart();
    }

    public virtual void OnEnable()
    {
        // Restarts the lifetime clock on every enable, so a reused object gets the full TTL again.
        if(TTL > 0)
        {
            TTLActivated = true;
            timeStarted = Time.time;
        }

		if (targetCollector != null) {
			targetCollector.collectedList.Clear();
		}
        // Emission is switched back on and particleSimulateTime is reset below, so the manual
        // simulation in FixedUpdate starts again from age zero on each activation.
        if(m_particleSystem!= null) {
            m_particleSystem.enableEmission =  true;
        }
        //20130910
        particleSimulateTime = 0;
    }

    public void Init()
    {
        if(TTL > 0)
        {
            TTLActivated = true;
            timeStarted = Time.time;
        }
    }

    //20130630
    public GameObject CachedGameObject 
    {
        get { return cachedGameObject;}
    }

    public void Remove()
    {
        // With a listener, the object is not destroyed here and stays in the scene unless the
        // listener disables or destroys it.
        if(OnDestroyEvent != null)
        {
            OnDestroyEvent(this);
        }
        else
            Destroy(gameObject);
    }

    //19102013
    public void SetSpeedFactor(float factor)
    {
        speedFactorIncrease = factor;
    }

    public void SetOwner(GameObject _owner)
    {
        owner = _owner;
    }

    public void SetOwnerWeaponType(WeaponBase.TYPE weaponType)
    {
        ownerWeaponType = weaponType;
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public GameObject GetOwner()
    {
        return owner;
    }

    //20130626 v7
    protected virtual void FixedUpdate()
    {
        //20130630
        if(SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
        {
            return;
        }
		
		if(! cachedGameObject.activeSelf)
		{
			return;
		}

        // Expiry example: TTL 2 and enabled at time 10 gives Remove on the first step at or after
        // time 12.
        if (TTLActivated && Time.time - timeStarted >= TTL)
        {
            Remove();
            return;
        }

        //20130910 v2
        particleSimulateTime += Time.deltaTime;
        // Passing the total time rather than deltaTime keeps the particles at their age since
        // activation.
        if (m_particleSystem) {
            m_particleSystem.Simulate(particleSimulateTime);
        }

        //20130702
        currentPlanet = SessionManager.Instance.CurrentPlanet;
        planetShield = SessionManager.Instance.CurrentPlanetShield;

        vCurrentPlanetCenter = currentPlanet._cachedTransform.position + planetShield.center;
        // The outward unit direction is used next to turn local up away from the centre, so the
        // projectile stays upright on the surface.
        vDirFromPlanet = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);

        //20130421 v5 optimize rotations
        _cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, vDirFromPlanet) *_cachedTransform.rotation;
        // Splits the holder's heading (the projectile's own when it has no holder) into local
        // forward and right parts so movement follows the surface.
        Transform heading = _cachedHolderTransform != null ? _cachedHolderTransform : _cachedTransform;
        yDir = Vector3.Dot(heading.forward,_cachedTransform.forward);
        xDir = Vector3.Dot(heading.forward, _cachedTransform.right);
        // The target point lies one step ahead, sized by speedFactorIncrease. The tiny smooth time
        // makes SmoothDamp land very close to it.
        vNewPosition = Vector3.SmoothDamp(_cachedTransform.position,_cachedTransform.position + _cachedTransform.forward * yDir * speedFactorIncrease + _cachedTransform.right * xDir * speedFactorIncrease,ref velo, 0.0005f);

        //20130422 v2
        vNewPosition = vCurrentPlanetCenter + (vNewPosition - vCurrentPlanetCenter).normalized * startDistance;

        // vNewPosition was just projected onto the sphere of radius startDistance, so drift off
        // the surface never builds up. With the centre at the origin and startDistance 12,
        // (0,13,0) becomes (0,12,0).
        _cachedTransform.position = vNewPosition;

        vLookDir = (_cachedTransform.forward * yDir +_cachedTransform.right * xDir); vLookDir.Normalize();

        if(projectileHolder != null) {
            // Turns the holder to face the travel direction, then tilts it so its up matches the
            // projectile's up.
            _cachedHolderTransform.rotation = Quaternion.FromToRotation(_cachedHolderTransform.forward,vLookDir) * _cachedHolderTransform.rotation;
            _cachedHolderTransform.rotation = Quaternion.FromToRotation(_cachedHolderTransform.up,_cachedTransform.up) * _cachedHolderTransform.rotation;
        }
    }

    public void ShootingDir(Vector3 vDir)
    {
        m_vDir = vDir;
    }

    public void SetDistance(float distance)
    {
        startDistance = distance;
    }

    //20130419 v6
    public float GetDamage(string id)
    {
        // Returns the first entry whose damageTo compares equal to id, plus damageUpgrade. With an
        // entry {enemy, 10} and no upgrade, id enemy gives 10 and any other id gives defaultDamage
        // 4.
        foreach(DamageContainer info in damageContainer)
        {
            if(id.CompareTo(info.damageTo) == 0)
            {
                return info.amount + damageUpgrade;
            }
        }

        return defaultDamage + damageUpgrade;
    }

    public float GetDamageToShield(string id)
    {
        foreach(DamageContainer info in shieldDamageContainer)
        {
            if(id.CompareTo(info.damageTo) == 0)
            {
                return info.amount + damageUpgrade;
            }
        }

        return defaultDamageToShield + damageUpgrade;
    }


    //20130626
    public virtual void OnTriggerEnter(Collider other)
    {
        // The collider may have no CollisionInfo. DoDamage then skips the damage but still plays
        // the hit effect and removes the projectile.
        CollisionInfo info = other.GetComponent<CollisionInfo>();
        DoDamage(info);
    }

	public Transform CachedTransform {
		get {
			return _cachedTransform;
		}
	}
	
    protected virtual void DoDamage(CollisionInfo info)
    {
		if(!cachedGameObject.activeSelf)
		{
			return;
		}

        if(info != null && info.targetObject != null)
        {
            // Applies defaultDamage directly, without the per-id lookup of GetDamage.
            info.targetObject.CheckCollision(cachedGameObject,defaultDamage,info.targetObject.GetStats().isImmortal);

            if(info.targetObject.GetStats().isImmortal)
            {
                SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Richochet",_cachedTransform.position);
            }
        }

        if(onHitParticle != null)
        {
            ParticlePlayer particle = ParticlePool.Instance.GetParticle(onHitParticle.name);

            if(particle != null)
            {
                // Toggling the pooled particle off and on restarts it at the new position.
                particle.CachedGameObject.SetActive(false);
                particle.CachedTransform.position = CachedTransform.position;
                particle.CachedGameObject.SetActive(true);
            }
        }

        if(!penetrating)
        {
            Remove();
        }
    }
}
