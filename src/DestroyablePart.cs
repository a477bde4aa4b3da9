/*
 * Acts as a destroyable piece of a larger enemy, loading its stats and money drops from the
 * GoogleFu.EnemyStats row that matches its object name. OnAwake creates an inactive money spawner,
 * loads the stats and caches the material colour. CheckCollision takes damage from the shield
 * value. The first time the shield reaches zero it plays the death particle and sound, releases
 * the money spawner at the part's pose, and may drop multiplier, life and health boxes from
 * BonusBoxManager. It then spawns pooled debris and calls base.OnDie. Each collision restarts a
 * hit flash that Update fades out over half a second.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyablePart : DestroyableObject
{
    public Renderer partGraphics = null;
    public ParticleSystem explosionParticle = null;
    public string onDieSoundID = "";
    public GameObject debrisPrefab = null;

    protected float dropSpecialPossibility = 0.0f;
    protected float dropPossibility = 0.0f;
    protected int dropCount = 0;
    protected BonusBox specialBox = null;

    protected GameObject debrisObject = null;
    protected MoneyBoxSpawner moneyBoxSpawner = null;
    protected List<BonusBox> forcedDroppables = new List<BonusBox>();
    protected List<GameObject> _cachedBonusBoxes = new List<GameObject>();

    private float timeToShowHitEffect = 0.0f;
    private bool isFlashOn = false;
    private bool isDeathTriggered = false;
    private Color nonHitEffectColor;
    private Color hitEffectColor;

    protected override void OnAwake()
    {
        base.OnAwake();
        // The spawner is its own GameObject, kept inactive until CheckCollision places and
        // activates it on death.
        GameObject moneySpawnerObj = new GameObject("MoneySpawner");
        moneyBoxSpawner = moneySpawnerObj.AddComponent<MoneyBoxSpawner>();
        moneySpawnerObj.SetActive(false);
        // Init writes box counts into moneyBoxSpawner, so it must run after the spawner is
        // created.
        Init();
        // The flash colour keeps the material's RGB but forces alpha to 1, e.g. (1, 0, 0, 0.4)
        // flashes as (1, 0, 0, 1).
        nonHitEffectColor = partGraphics.material.GetColor("_Color");
        hitEffectColor = nonHitEffectColor;
        hitEffectColor.a = 1.0f;
    }

    public void Init()
    {
        // Rows are looked up by GameObject name. When no row matches, the stats keep their current
        // values, and m_stats.Init still runs.
        GoogleFu.EnemyStatsRow row = GoogleFu.EnemyStats.Instance.GetRow(name);
        forcedDroppables.Clear();
        if (row != null && m_stats != null)
        {
            m_stats.speed = row._SPEED;
            m_stats.health = row._HEALTH;
            // The shield starts equal to health, and it is the value that CheckCollision reduces.
            m_stats.shield = row._HEALTH;
            m_stats.rotationSpeed = row._ROTATIONSPEED;
            m_stats.attackRange = row._ATTACKRANGE;
            m_stats.giveUpDistance = row._GIVEUPDISTANCE;
            m_stats.score = row._SCORE;
            moneyBoxSpawner.tinyBoxCount = row._TINYBUCKS;
            moneyBoxSpawner.smallBoxCount = row._SMALLBUCKS;
            moneyBoxSpawner.mediumBoxCount = row._MEDIUMBUCKS;
            moneyBoxSpawner.largeBoxCount = row._HIGHBUCKS;
        }
        m_stats.Init();
    }

    public override void CheckCollision(GameObject other, float damage, bool isImmortal)
    {
        // Immortal hits deal no damage but still run the death check and restart the flash.
        if (!isImmortal)
        {
            m_stats.shield -= damage;
        }
        // isDeathTriggered makes the death sequence run once; later hits only restart the flash.
        if (m_stats.shield <= 0.0f && !isDeathTriggered)
        {
            isDeathTriggered = true;
            if (effects != null && effects.dieEffect)
            {
                ParticlePlayer particle = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
                if (particle != null)
                {
                    // The pooled effect is switched off and back on around the move, so it is
                    // re-enabled at this part's position and rotation.
                    particle.CachedGameObject.SetActive(false);
                    particle.CachedTransform.position = _cachedTransform.position;
                    particle.CachedTransform.rotation = _cachedTransform.rotation;
                    particle.CachedGameObject.SetActive(true);
                }
            }
            if (effects != null && effects.explosionSoundID != string.Empty)
            {
                SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, _cachedTransform.position);
            }
            if (moneyBoxSpawner != null)
            {
                // Parenting, zeroing the local pose, then unparenting puts the spawner at the
                // part's world pose and leaves it independent of the part.
                moneyBoxSpawner.CachedTransform.parent = _cachedTransform;
                moneyBoxSpawner.CachedTransform.localRotation = Quaternion.identity;
                moneyBoxSpawner.CachedTransform.localPosition = Vector3.zero;
                moneyBoxSpawner.CachedTransform.parent = null;
                moneyBoxSpawner.CachedGameObject.SetActive(true);
            }

            BonusBoxManager manager = BonusBoxManager.Instance;
            // Each bonus is gated by the session, and the manager may return null.
            if (SessionManager.Instance.CanGiveMultiplayer())
            {
                BonusBox mul = manager.GiveMultiplier();
                if (mul != null)
                {
                    mul.CachedTransform.position = CachedTransform.position;
                    mul.CachedTransform.rotation = CachedTransform.rotation;
                    mul.CachedGameObject.SetActive(true);
                }
            }
            if (SessionManager.Instance.CanGiveLife())
            {
                BonusBox life = manager.GiveLife();
                if (life != null)
                {
                    life.CachedTransform.position = CachedTransform.position;
                    life.CachedTransform.rotation = CachedTransform.rotation;
                    life.CachedGameObject.SetActive(true);
                }
            }

            if (SessionManager.Instance.GiveHealthBox()) 
            {
                // A new health box is given only when there is no health box instance or it is
                // inactive.
                if (manager.healthBoxInstance == null || (manager.healthBoxInstance != null && !manager.healthBoxInstance.CachedGameObject.activeSelf))
                {
                    BonusBox health = manager.GiveHealth();
                    if (health != null)
                    {
                        health.CachedTransform.position = CachedTransform.position;
                        health.CachedTransform.rotation = CachedTransform.rotation;
                        health.CachedGameObject.SetActive(true);
                    }
                }
            }

            if (debrisPrefab)
            {
                DebrisCollector debrisCollector = DebrisCollectorPool.Instance.GetFreeCollector((debrisPrefab.name));
                if (debrisCollector != null)
                {
                    // The same parent-then-detach step as the money spawner places the debris at
                    // the part's pose.
                    debrisCollector.CachedTransform.parent = _cachedTransform;
                    debrisCollector.CachedTransform.localPosition = Vector3.zero;
                    debrisCollector.CachedTransform.localRotation = Quaternion.identity;
                    debrisCollector.CachedTransform.parent = null;
                    debrisCollector.CachedGameObject.SetActive(true);
                }
            }
            base.OnDie();
        }
        // Every collision restarts the hit flash, including collisions after death.
        timeToShowHitEffect = 0.0f;
    }

    private void Update()
    {
        // The timer goes from 0 to 1 over 0.5 s, fading from the flash colour to the normal one;
        // after 0.25 s it is halfway. It starts at 0, so a fade also runs once after spawn.
        if (timeToShowHitEffect < 1.0f)
        {
            timeToShowHitEffect += Time.deltaTime / 0.5f;
            if (partGraphics != null)
            {
                partGraphics.renderer.material.SetColor("_Color", Color.Lerp(hitEffectColor, nonHitEffectColor, timeToShowHitEffect));
            }
        }
    }
}
