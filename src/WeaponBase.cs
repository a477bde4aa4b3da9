/*
 * Base class for weapons. It reads fire rate, damage, turn speed and ammo prefab from the current
 * upgrade, fires pooled projectiles from the barrel, turns toward a target and runs the cooldown.
 * Init, run from Awake when initOnAwake is set, applies the upgrade and builds the weapon's own
 * default and boost AmmoPool objects unless a shared pool is used; InitOnEnable takes a shared
 * pool from WeaponPool and OnDisable returns it. FixedUpdate updates the boost, aims at the target
 * given through SetTarget, fires on its own when shootAutomatic is set and the range, facing and
 * AI checks pass, and counts the cooldown down.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(UpgradeInfo))]
public class WeaponBase : MonoBehaviour
{
    /// <summary>
    /// Tag that a player weapon hands to its projectiles through SetOwnerWeaponType in InitBullet.
    /// </summary>
    public enum TYPE
    {
        BREWSTER,
        REPEATER,
        BAZOOKA,
        SCATTERGUN,
        TESALGUN,
        RAILGUN,
        NONE,
    }

    /// <summary>
    /// Timed extra fire: while active, each Shoot call also fires a boost projectile, limited by a
    /// reload time taken from the boost's own rpm rather than by the weapon cooldown.
    /// </summary>
    [System.Serializable]
    public class WeaponBoost
    {
        public float timeToBeActive = 15.0f;
        public bool isActive = false;
        public bool reloading = false;
        public bool useOriginalStats = false;
        public float damage = 5.0f;
        public float rpm = 120.0f;
        public GameObject boostObject;
        public bool shootingReducesActiveTimer = false;
        private float activeTimer = 0.0f;
        private float reloadTimer = 0.0f;
        private float totalActiveTime = 0;

        GoogleFu.AchievementIDRow achievement;

        public void ActivateBoost()
        {
            // Activating again while already active only refills the timer; totalActiveTime keeps
            // counting, so repeated activations add up toward the achievement.
            activeTimer = timeToBeActive;
            if( isActive == false )
            {
                isActive = true;
                reloading = false;
                totalActiveTime = 0;
            }
            achievement = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Muahhaa);
        }

        public void Reload()
        {
            reloading = true;
            reloadTimer = 60.0f / rpm;
        }

        public void DeActivateBoost()
        {
            activeTimer = 0.0f;
            isActive = false;
            reloading = false;
            totalActiveTime  = 0;
        }

        public void Update()
        {
            if (!isActive)
            {
                return;
            }

            reloadTimer -= Time.deltaTime;
            activeTimer -= Time.deltaTime;
            totalActiveTime += Time.deltaTime;

            // Once the active time reaches the row's maximum and the player is signed in, full
            // progress is reported on every update.
            if(GameCenter.Instance.IsUserAuthenticated())
            {
                if( totalActiveTime >= achievement._MAXVALUE )
                {
                    GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Muahhaa), 100.0f );
                }
            }

            if (activeTimer <= 0.0f)
            {
                isActive = false;
                totalActiveTime =0;
            }

            if (reloadTimer <= 0.0f)
                reloading = false;
        }
    }

    public float GetCoolDown
    {
        // Seconds between shots: 120 per minute gives 0.5; before Init, currentFirerate is 0 and
        // the float division gives infinity.
        get { return 60.0f / currentFirerate; }
    }

    public float CurrentFirerate
    {
        get { return currentFirerate; }
    }

    public int AmmoCountFactor
    {
        get { return bulletCountFactor; }
    }

    public bool initOnAwake = true;
    public bool useSharedWeaponPool = false;

    public bool rotateParent = true;
    public bool smoothedRotation = true;
    public bool shootAutomatic = false;
    public bool allowRotation = true;

    [Range(0, 360)]
    public float maxRotation = 0.0f;

    /// <summary>
    /// Layer index given to every fired projectile in InitBullet.
    /// </summary>
    public int collisionLayer = 12;

    public ParticleSystem muzzleEffect;

    public GameObject defaultAmmo;

    /// <summary>
    /// Init copies this into currentFirerate unless an Rpm upgrade replaces it; 1.5 gives a
    /// 40-second cooldown.
    /// </summary>
    public float fireRate = 1.5f;               // bpm
    public float damagePerBullet = 5.0f;
    public bool unlimitedAmmos = true;
    public Transform rotationTransform;
    public GameObject barrell;

    public string shootSoundID;

    public bool ignoreCooldown = false;

    public bool isPlayerWeapon = false;
    public WeaponBase.TYPE playerWepaonType = WeaponBase.TYPE.NONE;
    public bool canLockToTarget = true;

    public WeaponBoost weaponBoost;

    /// <summary>
    /// Seconds left until m_bCanShoot is set again; FixedUpdate counts it down.
    /// </summary>
    protected float m_fCoolDownTimer = 0.0f;
    protected ProjectileBase currentAmmoPrefab;
    protected GameObject m_Target;

    private float timeToDisbleUpgrade = 0.0f;
    protected float originalCoolDown;

    protected bool m_bCanShoot = true;
    protected int currentAmmoTier = 0;
    protected GameObject owner;
    protected int bulletCountFactor = 1;

    protected float currentFirerate = 0.0f;
    protected UpgradeInfo upgradeInfo;
    protected Stats m_TargetStats;
    protected Stats m_OwnerStats;
    protected AI ownerAI;

    protected int currentTakenBulletIndex = 0;
    protected int currentTakenSpecialBulletIndex = 0;
    protected int currentSoundPoolIndex = 0;

    protected AmmoPool defaultAmmoPool;
    protected AmmoPool boostAmmoPool;
    protected SoundPool soundPool;

    protected GameObject defaultAmmoPoolObj;
    protected GameObject boostAmmoObj;
    protected GameObject SoundPoolObj;

    protected Transform m_TargetTransform;
    protected Stats myStats;
    protected Transform barrelTransfrom;
    protected Transform _cachedTransform;
    protected Transform _cachedParent;

    protected void PlaySound()
    {
        SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(shootSoundID,_cachedTransform.position);
    }

    public virtual void Shoot()
    {
        // The default shot needs the cooldown to have elapsed, a barrel and an ammo prefab; the
        // boost shot below is checked separately and can fire while this one is cooling down.
        if (m_bCanShoot && barrell != null && currentAmmoPrefab != null)
        {
            if(muzzleEffect)
            {
               muzzleEffect.Play();
            }

            PlaySound();

            ProjectileBase pb = CreateBullet(false);
            InitBullet(pb, damagePerBullet, barrelTransfrom);

            m_fCoolDownTimer = 60.0f / currentFirerate;
            m_bCanShoot = false;

            // CreateBullet returns null when its pool exists but is still empty; InitBullet skips
            // null, and so does this step.
            if (pb != null)
            {
                pb.Invoke("FixedUpdate", 0.0f);
            }
        }

        // boost weapon
        if (weaponBoost.isActive && barrell != null && !weaponBoost.reloading)
        {
            ProjectileBase pb = CreateBullet(true);
            InitBullet(pb, weaponBoost.damage, barrelTransfrom);

            pb.Invoke("FixedUpdate", 0.0f);
            // Starts the boost reload, so the next boost shot waits 60 / weaponBoost.rpm seconds.
            weaponBoost.Reload();
        }
    }

    protected void InitBullet(ProjectileBase projectile, float damage, Transform _parent)
    {
        if (projectile != null)
        {
            // Parenting to the barrel, zeroing local position and rotation, then unparenting gives
            // the projectile the barrel's world pose without leaving it attached to the weapon.
            projectile.CachedTransform.parent = _parent;
            projectile.CachedTransform.localRotation = Quaternion.identity;
            projectile.CachedTransform.localPosition = Vector3.zero;
            projectile.CachedTransform.parent = null;

            projectile.SetOwner(GetOwner());

            if(isPlayerWeapon)
            {
                projectile.SetOwnerWeaponType(playerWepaonType);
            }

            projectile.SetDistance(Vector3.Distance(projectile.CachedTransform.position, SessionManager.Instance.CurrentPlanet.GetCenter() ));

            if (m_TargetTransform)
            {
                projectile.SetTarget(m_TargetTransform);
            }

            projectile.defaultDamage = damage;
            projectile.gameObject.layer = collisionLayer;
            projectile.gameObject.SetActive(true);
        }
    }

    private void Awake()
    {
        // Init runs before barrelTransfrom is cached below, so Init must not rely on it.
        if (initOnAwake)
            Init();

        if( barrell )
        {
            barrelTransfrom = barrell.transform;
        }
    }

    public void Start()
    {
        myStats = GetComponent<Stats>();
        // Subclass OnStart runs before _cachedTransform and _cachedParent are assigned below, so
        // it must not use them.
        OnStart();
        _cachedTransform = transform;

        if(_cachedTransform != null && _cachedTransform.parent != null)
        {
            _cachedParent = _cachedTransform.parent;
        }
    }

    protected virtual void OnStart()
    {

    }

    public void Init()
    {
        if (upgradeInfo == null)
        {
            upgradeInfo = this.GetComponent<UpgradeInfo>();
           
        }

        currentFirerate = fireRate;
        if (defaultAmmo)
        {
            currentAmmoPrefab = defaultAmmo.GetComponent<ProjectileBase>();
        }

        if (upgradeInfo != null)
        {
            UpgradeInfo.Upgrade currentUpgrade = upgradeInfo.GetCurrentUpgrade();
            if (currentUpgrade != null)
            {
                UpgradeInfo.Upgrade.UpgradeValue[] values = currentUpgrade.values;
                foreach (UpgradeInfo.Upgrade.UpgradeValue value in values)
                {
                    // Values are matched by name; if a name appears more than once, the last value
                    // wins.
                    if (value.valueName.CompareTo("Rpm") == 0)
                    {
                        currentFirerate = value.upgradeValue;
                    }
                    if (value.valueName.CompareTo("Dmg") == 0)
                    {
                        damagePerBullet = value.upgradeValue;
                    }
                    // myStats is assigned in Start, so unless it was set earlier, an Init run from
                    // Awake skips this Rotation value; a later Init call applies it.
                    if (myStats  && value.valueName.CompareTo("Rotation") == 0)
                    {
                        myStats.rotationSpeed = value.upgradeValue;
                    }
                }

                // An upgrade object replaces the ammo prefab, so the pools below are filled with
                // the upgraded projectile.
                if (currentUpgrade.upgradeObject != null)
                {
                    currentAmmoPrefab = currentUpgrade.upgradeObject.GetComponent<ProjectileBase>();
                }
            }
        }
        
        // Gives the boost the final, upgraded damage and rate instead of its own settings.
        if( weaponBoost.useOriginalStats == true)
        {
            weaponBoost.damage = damagePerBullet;
            weaponBoost.rpm = currentFirerate;
        }

        #region shared pool

        if (useSharedWeaponPool == false)
        {
            if (currentAmmoPrefab != null)
            {
                // The pool object is created once per weapon; later Init calls refill the same
                // pool, and FillUpCacheAsync destroys the previous projectiles first. Pools are
                // separate root objects, which is why OnDestroy destroys them explicitly.
                if (defaultAmmoPoolObj == null)
                {
                    defaultAmmoPoolObj = new GameObject(name + ": default ammo Pool ");
                    defaultAmmoPool = defaultAmmoPoolObj.AddComponent<AmmoPool>();
                }

                defaultAmmoPool.FillUpCacheAsync(currentAmmoPrefab, currentFirerate, currentAmmoPrefab.GetComponent<ProjectileBase>().TTL, bulletCountFactor);
            }

            if (weaponBoost != null && weaponBoost.boostObject != null)
            {
                if (boostAmmoObj == null)
                {
                    boostAmmoObj = new GameObject(name + ": boost ammo Pool ");
                    boostAmmoPool = boostAmmoObj.AddComponent<AmmoPool>();
                }

                // The boost pool is sized from the boost rpm and the boost projectile's TTL, with
                // the same count factor.
                boostAmmoPool.FillUpCacheAsync(weaponBoost.boostObject.GetComponent<ProjectileBase>(), weaponBoost.rpm, weaponBoost.boostObject.GetComponent<ProjectileBase>().TTL, bulletCountFactor);
            }
        }

        #endregion


        // Passes shootSoundID to the sound manager's PoolSound, the counterpart of the PlayPool
        // call in PlaySound.
        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(shootSoundID);
    }

    public void InitOnEnable()
    {
        // Unity does not call this; callers must. The shared pool is looked up by this object's
        // name, the same key OnDisable uses to hand it back.
        if (useSharedWeaponPool && WeaponPool.Instance != null)
        {
            defaultAmmoPool = WeaponPool.Instance.GetWeaponPool(name);
        }
    }

    public virtual void StopShooting()
    {

    }

    void OnDestroy()
    {
        StopAllCoroutines();
        
        // A shared pool belongs to the WeaponPool, which OnDisable has handed it back to.
        if( defaultAmmoPool && !useSharedWeaponPool )
            Destroy( defaultAmmoPool.gameObject );

        if( soundPool )
            Destroy( soundPool.gameObject );

        if (boostAmmoPool)
            Destroy(boostAmmoPool.gameObject);
    }

    void OnDisable()
    {
        if(useSharedWeaponPool && WeaponPool.Instance)
        {
            WeaponPool.Instance.PushWeaponPool(name, defaultAmmoPool);
        }
    }

    protected ProjectileBase CreateBullet(bool bBoostAmmo)
    {
        // When the matching pool exists, its result is returned as is, even null. A new instance
        // is made only when that pool is missing; a boost shot with no boost pool therefore gets
        // the default ammo prefab. This path needs currentAmmoPrefab and barrell.
        if (bBoostAmmo == false && defaultAmmoPool != null )
        {
            return defaultAmmoPool.GetNextAmmo();
        }

        if( bBoostAmmo && boostAmmoPool != null )
        {
            return boostAmmoPool.GetNextAmmo();
        }

        return (Instantiate(currentAmmoPrefab.gameObject, barrell.transform.position, Quaternion.identity) as GameObject).GetComponent<ProjectileBase>();
    }

    public void SetOwner(GameObject _owner)
    {
        // The owner's Stats and AI are cached for SetAimDir's turn speed and for FixedUpdate's
        // range and state checks; a null owner leaves the previously cached values in place.
        owner = _owner;
        if (owner != null)
        {
            m_OwnerStats = owner.GetComponent<Stats>();
            ownerAI = owner.GetComponent<AI>();
        }
    }

    public GameObject GetOwner()
    {
        return owner;
    }

    public void SetAimDir(Vector3 vDir)
    {
        Transform transform = this.transform;
        if(rotationTransform)
        {
            transform = rotationTransform;
        }

        Quaternion newRot = Quaternion.FromToRotation(transform.forward, vDir) * transform.rotation;

        if (smoothedRotation)
        {
            // turnSpeed is the most degrees turned per call; called from FixedUpdate, a speed of 2
            // at 50 steps a second turns up to 100 degrees a second. The weapon's own Stats take
            // precedence over the owner's.
            float turnSpeed = 0.0f;
            if (myStats == null)
            {
                turnSpeed = m_OwnerStats.rotationSpeed;
            }
            else
            {
                turnSpeed = myStats.rotationSpeed;   
            }

            transform.rotation = Quaternion.RotateTowards(transform.rotation, newRot, turnSpeed);
        }
        else
        {
            transform.rotation = newRot;
        }

        // Clamps the local yaw, which eulerAngles gives in the 0 to 360 range: with maxRotation
        // 40, 70 becomes 40 and 300 becomes 320, while 20 and 330 stay; x and z are kept.
        Vector3 clampedRotation = transform.localRotation.eulerAngles;
        if (maxRotation > 0.0f)
        {
            if (Mathf.Abs(clampedRotation.y) > maxRotation && Mathf.Abs(clampedRotation.y) < 180.0f)
            {
                clampedRotation.y = maxRotation;
            }
            else if (clampedRotation.y < Mathf.Abs(360.0f - maxRotation) && Mathf.Abs(clampedRotation.y) > 180.0f)
            {
                clampedRotation.y = 360.0f - maxRotation;
            }

            transform.localRotation = Quaternion.Euler(clampedRotation);
        }
    }

    protected virtual void FixedUpdate()
    {
        weaponBoost.Update();

        if (m_TargetTransform != null)
        {
            if (_cachedTransform != null)
            {
                Vector3 dir = m_TargetTransform.position - _cachedTransform.position;
                dir.Normalize();

                Vector3 newRotDir = Vector3.zero;
                Transform parent = _cachedParent;
                if (parent == null)
                {
                    // Returning here also skips the cooldown countdown at the end of the method
                    // for this step.
                    return;
                }

                // Drops the part of dir along the parent's up axis, so the weapon turns only in
                // the parent's forward-right plane.
                newRotDir = parent.forward * Vector3.Dot(parent.forward, dir) + parent.right * Vector3.Dot(parent.right, dir);
                if (allowRotation)
                {
                    SetAimDir(newRotDir);
                }

                if (shootAutomatic && owner != null)
                {
                    Stats ownerStats = m_OwnerStats;
                    Planet planet = SessionManager.Instance.CurrentPlanet;
                    SphereCollider planetShield = planet.GetCurrentShield();

                    Vector3 ownerDir = planet.GetDirectionFromCenter(_cachedTransform.position);
                    Vector3 targetDir = planet.GetDirectionFromCenter(m_TargetTransform.position);
                    // Distance along the shield sphere, whose radius is the shield collider's
                    // radius times the planet's x scale.
                    float distance = MathTools.DistanceOnSphere(ownerDir, targetDir, planetShield.radius * planet._cachedTransform.localScale.x);
                    // Cosine of the angle between barrel forward and target direction; above zero
                    // means the target is less than 90 degrees off the barrel.
                    float isInFront = Vector3.Dot(barrell.transform.forward, (m_TargetTransform.position - _cachedTransform.position).normalized);

                    Quaternion targetRotation = Quaternion.FromToRotation(_cachedTransform.forward, newRotDir) * _cachedTransform.rotation;
                    
                    // Degrees the weapon still has to turn to face newRotDir; firing needs 30 or
                    // less.
                    float angleToLook = Quaternion.Angle(targetRotation, _cachedTransform.rotation);
                    
                    if (ownerStats != null && m_TargetStats != null && distance < ownerStats.attackRange 
                        && isInFront > 0.0f && angleToLook <= 30.0f
                        && m_TargetStats.health > 0.0f )
                    {
                        bool shootPossible = false;
                        // With no AI the owner fires whenever the checks pass; an AI owner fires
                        // only in MOVE or ATTACK.
                        if (ownerAI == null)
                        {
                            shootPossible = true;
                        }
                        else if ((ownerAI && ownerAI.IsInState(AI.STATE.MOVE) || ownerAI.IsInState(AI.STATE.ATTACK)) )
                        {
                            shootPossible = true;
                        }

                        if (shootPossible)
                        {
                            Shoot();
                        }
                    }
                }
            }
        }

        // Pinning the timer below zero sets m_bCanShoot again on every step.
        if (ignoreCooldown)
        {
            m_fCoolDownTimer = -1.0f;
        }

        // At 120 per minute, Shoot sets 0.5 s, which reaches zero after 25 steps of 0.02 s.
        if (m_fCoolDownTimer > 0)
        {
            m_fCoolDownTimer -= Time.deltaTime;
        }
        else
        {
            m_bCanShoot = true;
        }
    }

    public void SetAutomaticShooting(bool _shoot)
    {
        shootAutomatic = _shoot;
    }

    public GameObject GetTarget
    {
        get { return m_Target; }
    }

    public void SetTarget(GameObject target)
    {
        // Stats and Transform are cached for the automatic-fire checks and InitBullet; a null
        // target clears both.
        m_Target = target;

        if (m_Target != null)
        {
            m_TargetStats = m_Target.GetComponent<Stats>();
            m_TargetTransform = m_Target.transform;
        }
        else
        {
            m_TargetStats = null;
            m_TargetTransform = null;
        }
    }

    public void UpgradeAmmos()
    {
       // Only activates the boost; repeated calls extend its active time.
       weaponBoost.ActivateBoost();
    }

    public void ResetUpgrade()
    {
        timeToDisbleUpgrade = 0.0f;
    }
}
