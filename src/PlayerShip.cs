/*
 * Controls the player's ship, which survives scene loads and is assembled from part objects placed
 * under slot transforms. Start waits for the session manager and then calls OnStart. OnStart fits
 * the parts through UpdateSlots, derives health, shield and rotation speed from them, and ends
 * with ResetShip. Each FixedUpdate first runs the respawn countdown and the immunity that follows
 * it, then steers, smooths the speed, fades hit effects and calls the base update. OnHit destroys
 * the ship once its shield is gone and takes a life. Save and Load write and read the fitted
 * parts, buildables, inventory, nuke count and engine in one shared fixed order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PlayerShip : Ship
{
    /// <summary>
    /// Parent transforms that UpdateSlots fills with part copies. When a hull is fitted, its first
    /// child moves under mainWeaponHolder, and that child's own first child replaces mainWeaponSlot
    /// at runtime.
    /// </summary>
    [Serializable]
    public class Slots
    {
        public Transform hullSlot = null;
        public Transform engineSlot = null;
        public Transform mainWeaponSlot = null;
        public Transform secondaryWeaponSlot = null;
        public Transform armorSlot = null;
    }

    public Slots partSlots = new Slots();
    /// <summary>
    /// Receives the turret piece taken from the fitted hull. OnResetShip caches its transform and
    /// uses its first child as the aiming parent, so it must already have a child when OnResetShip
    /// runs.
    /// </summary>
    public GameObject mainWeaponHolder = null;

    public WeaponBase mainWeapon = null;

    public SpecialWeapon specialWeapon = null;

    public Engine engine = null;
    public Armor armor = null;
    public Hull shipHull = null;

    /// <summary>
    /// Three defence prefabs. Save writes each name, or the literal "null" for an empty entry, and
    /// Load reloads every non-"null" name from the Items/Defences resources.
    /// </summary>
    public GameObject[] buildables = new GameObject[3];

    /// <summary>
    /// Seconds between death and respawn. OnHit copies it into regenerateTimer, and RegenerateValue
    /// divides by it, so it must not be zero.
    /// </summary>
    private float regenerate = 3.0f;
    /// <summary>
    /// Seconds of immortality after each respawn, counted down through afterRegenerationTimer in
    /// FixedUpdate.
    /// </summary>
    private float afterRegeneration = 5.0f;

    [HideInInspector]
    private float regenerateTimer = 0.0f;

    /// <summary>
    /// Persisted by Save, and restored by Load only from save format 2 onward.
    /// </summary>
    public int nukeCount = 3;

    Inventory m_Inventory = null;


    public delegate void ShipExplosion();
    /// <summary>
    /// Raised by OnHit after the explosion effect and sound start, and before deactivation and the
    /// respawn countdown.
    /// </summary>
    public event ShipExplosion OnShipExplosion;

    private float afterRegenerationTimer = 0;
    private Transform _CachedMainWeaponTransform = null;


    private Transform _mainweaponHolderTransform = null;
    /// <summary>
    /// First child of the weapon holder, set in OnResetShip. RotateMainWeapon turns it, so aiming
    /// only works after a reset has run.
    /// </summary>
    private Transform _mainWeaponParent = null;

    private Transform respawnTransform;

    /// <summary>
    /// Respawn particle effect, created once in OnStart and kept parented to the ship. FixedUpdate
    /// detaches it at the ship's position when a respawn plays.
    /// </summary>
    private ParticlePlayer respawnObject;

    /// <summary>
    /// Keeps the ship alive across scene loads. OnLevelWasLoaded then restarts Start so the ship
    /// registers with the new scene's session and spawn point.
    /// </summary>
    protected override void OnAwake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Restores the ship after a death or at start. It reactivates the hull holder and its
    /// collider, reactivates and straightens the weapon holder and weapon, caches the holder
    /// transforms, resets the weapon's upgrade and boost, and returns the hull color to the non-hit
    /// color.
    /// </summary>
    protected override void OnResetShip()
    {
        if (shipHullHolder != null)
        {
            shipHullHolder.SetActive(true);
            if (shipHullHolder.collider != null)
            {
                shipHullHolder.collider.enabled = true;
            }
            shipHullHolder.transform.localRotation = Quaternion.identity;
        }

        mainWeaponHolder.SetActive(true);
        mainWeaponHolder.transform.localRotation = Quaternion.identity;
        _mainweaponHolderTransform = mainWeaponHolder.transform;
        if (mainWeapon != null)
        {
            mainWeapon.gameObject.SetActive(true);
        }
        // This first child is the transform that RotateMainWeapon turns. Zeroing its local
        // rotation makes aiming start from the holder's own forward.
        _mainWeaponParent = _mainweaponHolderTransform.GetChild(0);
        _mainWeaponParent.localRotation = Quaternion.identity;
        mainWeapon.ResetUpgrade();

        if (mainWeapon != null)
        {
            mainWeapon.transform.localRotation = Quaternion.identity;
        }


        if (shipHull && shipHull.renderer)
        {
            // nonHitEffectColor is built in Start from the shield indicator's color with alpha 0.
            shipHull.renderer.material.SetColor("_Color", nonHitEffectColor);
        }

        mainWeapon.weaponBoost.DeActivateBoost();
    }

    /// <summary>
    /// Polls at the end of each frame until SessionManager exists, with isStarting set so
    /// FixedUpdate does nothing meanwhile. OnLevelWasLoaded runs it again after every scene load.
    /// </summary>
    protected IEnumerator Start()
    {
        isStarting = true;
        while (SessionManager.Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

        _cachedHullHolderTransform = shipHullHolder.transform;

        // The explosion effect is created at most once, so repeated Start runs after level loads
        // reuse the hidden instance.
        if (effects.dieEffect && _cachedExplosionEffect == null)
        {
            GameObject expGo = Instantiate(effects.dieEffect, _cachedTransform.position, _cachedTransform.rotation) as GameObject;
            _cachedExplosionEffect = expGo.GetComponent<ParticlePlayer>();
            _cachedExplosionEffect.gameObject.SetActive(false);
        }

        // OnStart runs before the indicator block below, so shieldImpactIndicator may already
        // point at the fitted armor's indicator.
        OnStart();

        // The indicator stays visible and fully opaque only when the session started in the main
        // menu; otherwise it is hidden and transparent. Both colors come from the material's
        // current color with alpha set to 1 or 0, so fading between them changes only the opacity.
        if (shieldImpactIndicator != null)
        {
            if (SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
            {
                shieldImpactIndicator.SetActive(false);
            }
            else
            {
                shieldImpactIndicator.SetActive(true);
            }
            hitEffectColor = shieldImpactIndicator.renderer.material.GetColor("_Color");
            nonHitEffectColor = hitEffectColor;
            hitEffectColor.a = 1.0f;
            nonHitEffectColor.a = 0.0f;
            if (SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
            {
                shieldImpactIndicator.renderer.material.SetColor("_Color", hitEffectColor);
            }
            else
            {
                shieldImpactIndicator.renderer.material.SetColor("_Color", nonHitEffectColor);
            }
        }

        // The constraints lock Y and Z position and X and Z rotation, leaving X movement and turns
        // about Y. The body is kinematic without gravity, so physics forces do not push it.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;

        // Clearing the flag lets FixedUpdate run. The two sounds are pooled for the later PlayPool
        // calls in OnHit and FixedUpdate.
        isStarting = false;

        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.explosionSoundID);
        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.respawnSoundID);

    }

    /// <summary>
    /// Registers this ship with the session manager, moves it to the spawn point, fits the parts
    /// and derives the stats. It then resets speed, lives, the respawn timer and the buildable
    /// stock, and creates the respawn effect once.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        if (shipHull)
        {
            hullGraphics = shipHull.gameObject;
        }

        if (SessionManager.Instance != null)
        {
            SessionManager.Instance.PlayerShip = this;
           
            Transform respawnPosition = SessionManager.Instance.playerSpawnPosition;
            
            // When the session has no spawn transform, a scene object is found by name instead.
            if (respawnPosition == null)
            {
                GameObject respawn = GameObject.Find("PlayerSpawnPosition");
                respawnPosition = respawn.transform;
            }

            if (respawnPosition != null)
            {
                transform.position = respawnPosition.position;
            }


            if (SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu)
            {
                // Parenting the ship to the spawn point, zeroing its local pose and unparenting it
                // again copies both the spawn point's position and its rotation.
                _cachedTransform.parent = respawnPosition;
                _cachedTransform.localPosition = Vector3.zero;
                _cachedTransform.localRotation = Quaternion.identity;
                _cachedTransform.parent = null;
            }
        }

        UpdateSlots();

        // For example, hull health 100 and armor shield 50 give health 100, shield 150, and
        // rotation speed equal to the hull's rotation value.
        float hPoints = 0.0f;
        float sPoints = 0.0f;
        float rPoints = 0.0f;

        if (armor != null)
        {
            armor.Init();
            sPoints = armor.shieldValue;
        }
        if (shipHull != null)
        {
            shipHull.Start();
            hPoints = hPoints + shipHull.CurrentHealth;
            rPoints += shipHull.CurrentRotation;
        }

        m_stats.SetHealth(hPoints);
        m_stats.SetShield(sPoints + hPoints);
        m_stats.rotationSpeed = rPoints;
        if (engine != null)
        {
            engine.StartThruster();
        }

        currentSpeed = 0.0f;
        m_stats.ResetLifes();
        regenerateTimer = 0.0f;
        m_Inventory = GetComponent<Inventory>();

        // The indicator is the first child of the armor fitted under the armor slot.
        if (partSlots.armorSlot != null && partSlots.armorSlot.childCount > 0)
        {
            shieldImpactIndicator = partSlots.armorSlot.GetChild(0).GetChild(0).gameObject;
        }

        if (mainWeapon)
        {
            mainWeapon.SetOwner(gameObject);
            mainWeapon.Init();
        }

        if (mainWeapon)
        {
            _CachedMainWeaponTransform = mainWeapon.transform;
        }

        // ResetShip runs after the weapon is initialized, so OnResetShip works on the fitted
        // weapon.
        ResetShip();
        isMoveCommandOn = false;

        // Each non-null buildable resets its consumable stock in the inventory under the prefab's
        // name; empty entries are skipped.
        for (int i = 0; i < buildables.Length; i++)
        {
            if (buildables[i] == null)
                continue;

            m_Inventory.ResetConsumable(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, buildables[i].name);
        }

        if (respawnObject == null)
        {
            GameObject respawnEffectObject = Instantiate(effects.respawnEffect, _cachedTransform.position, Quaternion.identity) as GameObject;
            respawnObject = respawnEffectObject.GetComponent<ParticlePlayer>();
            respawnObject.CachedGameObject.SetActive(false);
            respawnObject.CachedTransform.parent = CachedTransform;
            respawnObject.CachedTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns at once while isStarting is set. That happens during Start, and after the last life
    /// is lost in OnHit, which stops respawning.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (isStarting == true)
        {
            return;
        }

        // While the respawn countdown is positive, every step returns early, so movement and the
        // base update pause until the ship respawns.
        if (m_stats.isPlayer && regenerateTimer > 0.0f)
        {
            regenerateTimer -= Time.deltaTime;
            // In infinite mode after the session has ended, only immortality is cleared and no
            // respawn happens. Otherwise the effect and sound play, immunity starts for
            // afterRegeneration seconds, the indicator turns opaque and ResetShip restores the
            // ship.
            if (regenerateTimer <= 0.0f && m_stats.CurrentLifes >= 0)
            {
                if (WaveManager.Instance != null && WaveManager.Instance.infiniteMode.enabled && SessionManager.Instance.CurrentSessionState == SessionManager.GameState.GameSessionEnded)
                {
                    m_stats.isImmortal = false;
                    regenerateTimer = 0.0f;
                    return;
                }
                
                if (respawnObject != null)
                {
                    respawnObject.CachedTransform.parent = null;
                    respawnObject.CachedTransform.position = _cachedTransform.position;
                    respawnObject.CachedGameObject.SetActive(true);
                    respawnObject.Play();
                    SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.respawnSoundID, _cachedTransform.position);
                }
                afterRegenerationTimer = afterRegeneration;
                m_stats.isImmortal = true;

                if (shieldImpactIndicator != null)
                {
                    shieldImpactIndicator.renderer.material.SetColor("_Color", hitEffectColor);
                }
                ResetShip();
            }
            return;
        }
        else if (afterRegenerationTimer > 0.0f)
        {
            afterRegenerationTimer -= Time.deltaTime;
            if (afterRegenerationTimer <= 0.0f)
            {
                m_stats.isImmortal = false;
                shieldImpactIndicator.renderer.material.SetColor("_Color", nonHitEffectColor);
            }
        }
        // The ship always moves along the hull holder's forward axis, so turning the hull steers
        // it.
        SetMoveDir(_cachedHullHolderTransform.forward);
        fCurrentDistanceFromShield = fCurrentShieldRadius + 0.09f;
        // Without a move command, speed eases toward zero at half the inertia rate; with one, it
        // eases toward hull speed times moveSpeedFactor. For example, inertia 4 with a 0.02 s step
        // gives a factor of 0.04 when slowing and 0.08 when speeding up.
        if (isMoveCommandOn == false)
        {
            currentSpeed = Mathf.Lerp(currentSpeed, 0.0f, Time.deltaTime * shipHull.CurrentInertia / 2.0f);
        }
        else
        {
            currentSpeed = MathS.Lerp(currentSpeed, shipHull.CurrentSpeed * moveSpeedFactor, Time.deltaTime * shipHull.CurrentInertia);
        }

        if (_mainweaponHolderTransform != null)
        {
            // Applies the shortest turn that lines the holder's up axis up with the ship's, so the
            // turret stays level with the ship while keeping its heading.
            _mainweaponHolderTransform.rotation = Quaternion.FromToRotation(_mainweaponHolderTransform.up, _cachedTransform.up) * _mainweaponHolderTransform.rotation;
        }

        // The hit fade goes from 0 to 1 in 0.5 seconds, which is 25 steps of 0.02 s. An active
        // indicator fades from hit to non-hit and is hidden at 1; otherwise the hull's own color
        // fades.
        if (timeToShowHitEffect < 1.0f)
        {
            timeToShowHitEffect += Time.deltaTime / 0.5f;
            if (shipHull != null)
            {
                if (shieldImpactIndicator != null && shieldImpactIndicator.activeSelf)
                {
                    shieldImpactIndicator.renderer.material.SetColor("_Color", MathS.ColorLerp(hitEffectColor, nonHitEffectColor, timeToShowHitEffect));
                    if (timeToShowHitEffect >= 1.0f)
                    {
                        shieldImpactIndicator.SetActive(false);
                    }
                }
                else
                    shipHull.renderer.material.SetColor("_Color", MathS.ColorLerp(hitEffectHullColor, nonHitEffectHullColor, timeToShowHitEffect));
            }
        }

        base.FixedUpdate();
    }

    /// <summary>
    /// Applies the shortest rotation that takes the weapon parent's forward to vDir, so the weapon
    /// points along vDir. This needs OnResetShip to have set _mainWeaponParent.
    /// </summary>
    public void RotateMainWeapon(Vector3 vDir)
    {
        _mainWeaponParent.rotation = Quaternion.FromToRotation(_mainWeaponParent.forward, vDir) * _mainWeaponParent.rotation;

    }

    public Inventory GetInventory()
    {
        return m_Inventory;
    }

    /// <summary>
    /// Handles armor, engine, hull and main weapon in that order. If a slot already has a child,
    /// the field takes that child's component. Otherwise, if the field is set, for example to a
    /// prefab by Load, a copy is created under the slot with a zeroed local pose. The copy keeps
    /// the original name, because Save writes these names and Load looks them up again.
    /// </summary>
    public void UpdateSlots()
    {
        if (partSlots.armorSlot.childCount > 0 && armor != partSlots.armorSlot.GetChild(0))
        {
            armor = partSlots.armorSlot.GetChild(0).GetComponent<Armor>();
        }
        else if (armor != null)
        {
            String name = armor.name;
            armor = Instantiate(armor) as Armor;
            armor.name = name;
            armor.transform.parent = partSlots.armorSlot.transform;
            armor.transform.localPosition = Vector3.zero;
            armor.transform.localRotation = Quaternion.identity;
        }

        if (partSlots.engineSlot.childCount > 0 && engine != partSlots.engineSlot.GetChild(0))
        {
            engine = partSlots.engineSlot.GetChild(0).GetComponent<Engine>();
        }
        else if (engine != null)
        {
            String name = engine.name;
            engine = Instantiate(engine) as Engine;
            engine.name = name;
            engine.transform.parent = partSlots.engineSlot.transform;
            engine.transform.localPosition = Vector3.zero;
            engine.transform.localRotation = Quaternion.identity;
        }

        // The hull is handled before the main weapon because fitting a hull sets mainWeaponSlot,
        // and the weapon branch below reads it.
        if (partSlots.hullSlot.childCount > 0 && shipHull != partSlots.hullSlot.GetChild(0))
        {
            shipHull = partSlots.hullSlot.GetChild(0).GetComponent<Hull>();
            shipHull.transform.localPosition = Vector3.zero;
            if (shipHull.transform.childCount > 0)
            {
                Transform tr = shipHull.transform.GetChild(0);
                if (tr != null)
                {
                    // Any turret already under the holder is destroyed before the new hull's
                    // turret is moved in.
                    if (mainWeaponHolder.transform.childCount > 0)
                    {
                        Destroy(mainWeaponHolder.transform.GetChild(0).gameObject);
                    }

                    tr.parent = mainWeaponHolder.transform;
                    partSlots.mainWeaponSlot = tr.GetChild(0);
                    tr.transform.localPosition = Vector3.zero;

                }
            }
        }
        else if (shipHull != null)
        {
            String name = shipHull.name;
            shipHull = Instantiate(shipHull) as Hull;
            shipHull.name = name;
            shipHull.transform.parent = partSlots.hullSlot.transform;
            shipHull.transform.localPosition = Vector3.zero;
            shipHull.transform.localRotation = Quaternion.identity;
            if (shipHull.transform.childCount > 0)
            {
                Transform tr = shipHull.transform.GetChild(0);
                if (tr != null)
                {
                    tr.parent = mainWeaponHolder.transform;
                    partSlots.mainWeaponSlot = tr.GetChild(0);
                }
            }
        }

        if (partSlots.mainWeaponSlot != null && partSlots.mainWeaponSlot.childCount > 0 && mainWeapon != partSlots.mainWeaponSlot.GetChild(0))
        {
            mainWeapon = partSlots.mainWeaponSlot.GetChild(0).GetComponent<WeaponBase>();
        }
        else if (mainWeapon != null)
        {
            String name = mainWeapon.name;
            mainWeapon = Instantiate(mainWeapon) as WeaponBase;
            mainWeapon.name = name;
            mainWeapon.transform.parent = partSlots.mainWeaponSlot;
            mainWeapon.transform.localPosition = Vector3.zero;
            mainWeapon.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Ignored while the ship is not alive.
    /// </summary>
    public void ShootMainWeapon()
    {
        if (!IsAlive())
        {
            return;
        }
        mainWeapon.Shoot();
    }

    public void StopShooting()
    {
        mainWeapon.StopShooting();
    }

    /// <summary>
    /// Collisions are ignored once the session has ended. Otherwise the base class handles the hit,
    /// and a bonus box touched this way is applied and then destroyed.
    /// </summary>
    public override void CheckCollision(GameObject other, float damage, bool isImmortal)
    {
        if (SessionManager.Instance != null && SessionManager.Instance.CurrentSessionState == SessionManager.GameState.GameSessionEnded)
        {
            return;
        }

        base.CheckCollision(other, damage, isImmortal);
        BonusBox bb = other.GetComponent<BonusBox>();
        if (bb != null)
        {
            bb.OnBonus();
            Destroy(bb.gameObject);
            return;
        }
    }

    /// <summary>
    /// Kills the ship only when the shield is at or below zero and no respawn countdown is running,
    /// so a ship waiting to respawn cannot die again. It plays the explosion, fires the event,
    /// hides the ship, starts the countdown and records the death with the level and wave.
    /// </summary>
    public override void OnHit(Transform _transform, bool isImmortal)
    {
        if (m_stats.shield <= 0.0f && regenerateTimer <= 0.0f)
        {
            m_stats.health = 0.0f;

            if (_cachedExplosionEffect)
            {
                _cachedExplosionEffect.CachedTransform.parent = null;
                _cachedExplosionEffect.CachedTransform.position = _cachedTransform.position;
                _cachedExplosionEffect.CachedTransform.rotation = _cachedTransform.rotation;
                _cachedExplosionEffect.CachedGameObject.SetActive(true);
                _cachedExplosionEffect.Play();
            }
            SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, CachedTransform.position);
            if (OnShipExplosion != null)
            {
                OnShipExplosion();
            }
            StartCoroutine(DeactivateShip());
            regenerateTimer = regenerate;

            if (WaveManager.Instance)
            {
                string design_name = "Player Died:" + Application.loadedLevelName + ":Wave_" + WaveManager.Instance.CurrentWave();
                GA.API.Design.NewEvent(design_name);
                StatisticsEvents.SendPlayerGear(design_name);
            }

            // A life is taken only while some remain. Reaching zero, for example by dying with 1
            // life, shows the out-of-lives popup and sets isStarting, which freezes FixedUpdate
            // and so prevents any respawn.
            if (m_stats.CurrentLifes > 0)
            {
                m_stats.DecreaseLife();
            }

            if (m_stats.CurrentLifes == 0)
            {
                SingletonMonoBehaviour<NGUIManager>.singleton.ShowWindow("OutOfLifesPopup", true);
                isStarting = true;
            }
            StartCoroutine(CreateAreaEffect());
            base.OnDie();
        }
    }

    /// <summary>
    /// Hides the hull and weapon holders at the end of the current frame instead of immediately;
    /// OnResetShip reactivates them.
    /// </summary>
    protected override IEnumerator DeactivateShip()
    {
        yield return new WaitForEndOfFrame();
        shipHullHolder.SetActive(false);
        mainWeaponHolder.SetActive(false);
    }

    /// <summary>
    /// Runs only for the player. After each scene load it restarts Start, broadcasts Start to this
    /// object and its children, and reactivates the object if it is inactive.
    /// </summary>
    void OnLevelWasLoaded(int i)
    {
        if (m_stats != null && m_stats.isPlayer)
        {
            StartCoroutine(Start());
            gameObject.BroadcastMessage("Start");
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
         
        }
    }

    /// <summary>
    /// Fraction of the respawn wait still left: 1 right after death and 0 once respawned. For
    /// example, 1.5 s left of 3 gives 0.5.
    /// </summary>
    public float RegenerateValue()
    {
        return (regenerateTimer / regenerate);
    }

    public Engine GetEngine()
    {
        return engine;
    }

    public Armor GetArmor()
    {
        return armor;
    }

    /// <summary>
    /// FixedUpdate reads this flag to choose between accelerating and slowing down.
    /// </summary>
    public void SetAcceleration(bool isOn)
    {
        isMoveCommandOn = isOn;
    }

    public void AddLife()
    {
        if (m_stats != null)
        {
            m_stats.AddLife();
        }
    }

    public void RemoveLife()
    {
        if (m_stats != null)
        {
            m_stats.DecreaseLife();
        }
    }

    /// <summary>
    /// Applies a bonus when a trigger's collision info targets a bonus box; unlike CheckCollision,
    /// this path does not destroy the box.
    /// </summary>
    protected void OnTriggerEnter(Collider otherCollider)
    {
        CollisionInfo other = otherCollider.GetComponent<CollisionInfo>();
        if (other != null && other.targetObject.GetType() == typeof(BonusBox))
        {
            BonusBox bb = other.targetObject.GetComponent<BonusBox>();
            bb.OnBonus();
        }

    }

    /// <summary>
    /// Writes the version, then the main weapon, hull and armor names, and then three buildable
    /// names or "null". After these comes the inventory: the item count, and for each item its
    /// category, entry count and each entry's name, count, level and max count. The nuke count and
    /// engine name close the file. Load reads in exactly this order.
    /// </summary>
    public void Save()
    {
        // Create the ES2Writer with the default file, create the file if it does not exist
        using (ES2Writer writer = ES2Writer.Create("Player.txt"))
        {
            // Format version of the save file. Load reads the optional tail fields only when the
            // stored number is high enough: the nuke count from 2, each inventory entry's max
            // count from 3 and the fitted engine from 4. Raising this value without adding matching
            // reads in Load shifts every later field.
            writer.Write<int>(4);
            writer.Write<string>(mainWeapon.name);
            writer.Write<string>(shipHull.name);
            writer.Write<string>(armor.name);
            if (buildables[0] != null)
            {
                writer.Write<string>(buildables[0].name);
            }
            else
            {
                writer.Write<string>("null");
            }

            if (buildables[1] != null)
            {
                writer.Write<string>(buildables[1].name);
            }
            else
            {
                writer.Write<string>("null");
            }

            if (buildables[2] != null)
            {
                writer.Write<string>(buildables[2].name);
            }
            else
            {
                writer.Write<string>("null");
            }


            writer.Write<int>(m_Inventory.items.Count);
            foreach (Inventory.InventoryItem item in m_Inventory.items)
            {
                writer.Write<int>((int)item.category);
                writer.Write<int>(item.inventory.Length);
                foreach (Inventory.InventoryItem.InventoryInfo itemCategory in item.inventory)
                {
                    writer.Write<string>(itemCategory.item.name);
                    writer.Write<int>(itemCategory.currentCount);
                    writer.Write<int>(itemCategory.currentLevel);
                    writer.Write<int>(itemCategory.maxCount);
                }
            }
            writer.Write<int>(nukeCount);
            writer.Write<string>(engine.name);
            writer.Save(false);

        }
    }

    /// <summary>
    /// With the file gone, Load does nothing on its next call.
    /// </summary>
    public void ClearSaves()
    {
        ES2.Delete("Player.txt");

    }

    /// <summary>
    /// Does nothing when no save exists. It reads the fields in Save's order and replaces the
    /// inventory. It then resolves the fitted parts by name through that inventory, destroys their
    /// old slot children at once and points each field at the resource with its saved upgrade
    /// level.
    /// </summary>
    public void Load()
    {
        if (ES2.Exists("Player.txt"))
        {

            using (ES2Reader reader = ES2Reader.Create("Player.txt"))
            {
                int version = reader.Read<int>();
                if (version >= 1)
                {
                    string mw = reader.Read<string>();
                    string hull = reader.Read<string>();
                    string armor = reader.Read<string>();

                    string build1 = reader.Read<string>();
                    string build2 = reader.Read<string>();
                    string build3 = reader.Read<string>();

                    // The literal "null" marks an empty buildable entry, matching Save.
                    if (build1.CompareTo("null") != 0)
                    {
                        SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory(MissionFaction.PLANETARY_GUARD, Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, build1);
                        buildables[0] = (GameObject)Resources.Load("Items/Defences/" + build1);
                    }

                    if (build2.CompareTo("null") != 0)
                    {
                        buildables[1] = (GameObject)Resources.Load("Items/Defences/" + build2);
                    }
 
                    if (build3.CompareTo("null") != 0)
                    {
                        buildables[2] = (GameObject)Resources.Load("Items/Defences/" + build3);
                    }

                    int invListCount = reader.Read<int>();

                    // The items are cleared so the saved list replaces the current one instead of
                    // adding to it.
                    m_Inventory = GetComponent<Inventory>();
                    m_Inventory.items.Clear();
                    for (int i = 0; i < invListCount; ++i)
                    {
                        Inventory.InventoryItem item = new Inventory.InventoryItem();
                        item.category = (Inventory.ITEM_TYPE)reader.Read<int>();
                        int count = reader.Read<int>();
                        item.inventory = new Inventory.InventoryItem.InventoryInfo[count];
                        for (int catIter = 0; catIter < count; ++catIter)
                        {
                            Inventory.InventoryItem.InventoryInfo info = new Inventory.InventoryItem.InventoryInfo();
                            // The resource folder is chosen by category; categories not listed
                            // keep the base Items prefix.
                            String name = "Items/";
                            if (item.category == Inventory.ITEM_TYPE.ARMOR)
                            {
                                name = "Items/Shields";
                            }
                            else if (item.category == Inventory.ITEM_TYPE.BUILDABLE_DEFENCE)
                            {
                                name = "Items/Defences";
                            }
                            else if (item.category == Inventory.ITEM_TYPE.HULL)
                            {
                                name = "Items/Hulls";
                            }
                            else if (item.category == Inventory.ITEM_TYPE.MAIN_WEAPON)
                            {
                                name = "Items/Weapons";
                            }
                            else if (item.category == Inventory.ITEM_TYPE.ENGINE)
                            {
                                name = "Items/Engines";
                            }

                            info.item = (GameObject)Resources.Load(name + "/" + reader.Read<string>(), typeof(GameObject));
                            info.currentCount = reader.Read<int>();
                            info.currentLevel = reader.Read<int>();
                            // Max counts exist only from format 3 onward. Older saves leave the
                            // default value in place.
                            if (version >= 3)
                                info.maxCount = reader.Read<int>();
                            item.inventory[catIter] = info; 
                        }
                        m_Inventory.items.Add(item);
                    }

                    // A name not found in the inventory gives null, and that part is left as it
                    // is.
                    Inventory.InventoryItem.InventoryInfo hullItem = m_Inventory.GetItem(Inventory.ITEM_TYPE.HULL, hull);
                    Inventory.InventoryItem.InventoryInfo armorItem = m_Inventory.GetItem(Inventory.ITEM_TYPE.ARMOR, armor);
                    Inventory.InventoryItem.InventoryInfo mainItem = m_Inventory.GetItem(Inventory.ITEM_TYPE.MAIN_WEAPON, mw);

                    if (hullItem != null)
                    {
                        if (partSlots.hullSlot.transform.childCount > 0)
                        {
                            DestroyImmediate(partSlots.hullSlot.transform.GetChild(0).gameObject);
                        }
                        // The old turret under the holder goes too, because UpdateSlots moves in
                        // the new hull's turret.
                        if (mainWeaponHolder && mainWeaponHolder.transform.childCount > 0)
                        {
                            DestroyImmediate(mainWeaponHolder.transform.GetChild(0).gameObject);
                        }
                        shipHull = hullItem.item.GetComponent<Hull>();
                        // The saved upgrade level is written onto the loaded resource's
                        // UpgradeInfo before UpdateSlots copies that resource into the slot.
                        shipHull.GetComponent<UpgradeInfo>().currentLevel = hullItem.currentLevel;
                    }

                    if (armorItem != null)
                    {
                        if (partSlots.armorSlot.transform.childCount > 0)
                        {
                            DestroyImmediate(partSlots.armorSlot.transform.GetChild(0).gameObject);
                        }
                        this.armor = armorItem.item.GetComponent<Armor>();
                        this.armor.GetComponent<UpgradeInfo>().currentLevel = armorItem.currentLevel;
                    }

                    if (mainItem != null)
                    {
                        if (partSlots.mainWeaponSlot != null && partSlots.mainWeaponSlot.childCount > 0)
                        {
                            DestroyImmediate(partSlots.mainWeaponSlot.GetChild(0).gameObject);
                        }
                        mainWeapon = mainItem.item.GetComponent<WeaponBase>();
                        mainWeapon.GetComponent<UpgradeInfo>().currentLevel = mainItem.currentLevel;
                    }

                    if (version >= 2)
                    {
                        nukeCount = reader.Read<int>();
                    }

                    // The engine name is read only from format 4 onward; older saves keep the
                    // current engine.
                    Inventory.InventoryItem.InventoryInfo engineItem = version >= 4 ? m_Inventory.GetItem(Inventory.ITEM_TYPE.ENGINE, reader.Read<string>()) : null;
                    if (engineItem != null)
                    {
                        if (partSlots.engineSlot.childCount > 0)
                        {
                            DestroyImmediate(partSlots.engineSlot.GetChild(0).gameObject);
                        }
                        engine = engineItem.item.GetComponent<Engine>();
                        engine.GetComponent<UpgradeInfo>().currentLevel = engineItem.currentLevel;
                    }

                    // This must run after the old children are destroyed and the prefab references
                    // are set. They are destroyed at once, so UpdateSlots finds the loaded slots
                    // empty and fits copies of the loaded parts.
                    UpdateSlots();

                }
            }

        }
    }
}
