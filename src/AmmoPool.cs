/*
 * Keeps a set of inactive copies of one projectile prefab under this object's transform and hands
 * them out in turn. A weapon calls FillupCache or FillUpCacheAsync to destroy the previous set and
 * build a new one sized from fire rate, lifetime and a count factor. It then takes one per shot
 * with GetNextAmmo or GetAmmo. Each pooled projectile's destroy event is routed to DeactivateAmmo,
 * which only hides it, so the same instances keep cycling. The async fill adds one projectile per
 * frame, so shots can be taken while the cache is only partly built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AmmoPool : MonoBehaviour
{
    private float currentFireRate;
    private float ammoTTL;
    private int ammoCountFactor;

    /// <summary>
    /// Projectiles owned by this pool; both getters read from it, and every refill destroys its
    /// contents before rebuilding.
    /// </summary>
    private BetterList<ProjectileBase> cache = new BetterList<ProjectileBase>();
    Dictionary<string, BetterList<ProjectileBase>> projectilePool = new Dictionary<string, BetterList<ProjectileBase>>();

    public GameObject CachedGameObject;
    private Transform _transform;

    private ProjectileBase prefab;

    int currentTakenIndex = 0;

    private void Awake()
    {
        // Awake runs as soon as AddComponent attaches the pool, so _transform is ready before a
        // weapon asks for a fill.
        CachedGameObject = this.gameObject;
        _transform = transform;
    }

    public void FillUpCacheAsync(ProjectileBase ammoPrefab, float fireRate, float TTL, int ammoFactor)
    {
        prefab = ammoPrefab;
        currentFireRate = fireRate;
        ammoTTL = TTL;
        ammoCountFactor = ammoFactor;

        foreach( ProjectileBase projectile in cache )
        {
            Destroy(projectile.CachedGameObject);
        }

        cache.Clear();
        StartCoroutine(FillupAmmoCache());
    }

    public void FillupCache(ProjectileBase ammoPrefab, float fireRate, float TTL, int ammoFactor)
    {
        prefab = ammoPrefab;
        currentFireRate = fireRate;
        ammoTTL = TTL;
        ammoCountFactor = ammoFactor;

        for (int i = 0; i < cache.size; i++)
        {
            Destroy(cache.buffer[i].CachedGameObject);
        }

        cache.Clear();

        if (ammoPrefab != null)
        {
            // Shots fired during one lifetime, plus five spares: TTL 2 at 120 per minute gives
            // 60/120 = 0.5 s per shot, 2/0.5 = 4, times factor 1, so the loop creates 9; a TTL
            // under 1 or a rate under 60 is raised to that value first.
            int ammoCount = (int)((Mathf.Max(1.0f,TTL)) / (60.0f / Mathf.Max(60,currentFireRate)));
            ammoCount = (ammoCount * ammoCountFactor);

            for (int i = 0; i < ammoCount + 5; i++)
            {
                ProjectileBase bulletObject = (Instantiate(ammoPrefab)) as ProjectileBase;

                bulletObject.OnDestroyEvent += new ProjectileBase.DestroyDelegate(DeactivateAmmo);
                bulletObject.CachedTransform.parent = _transform;
                bulletObject.CachedTransform.localPosition = Vector3.zero;

                bulletObject.CachedGameObject.SetActive(false);
                cache.Add(bulletObject);
            }
        }
    }

    public ProjectileBase GetAmmo(int index)
    {
        if (index >= cache.size)
        {
            index = 0;
        }

        return cache[index];
    }

    public ProjectileBase GetNextAmmo()
    {
        if (cache.size == 0)
        {
            return null;
        }

        // Incrementing before reading makes the first call return index 1; with three entries the
        // sequence is 1, 2, 0, 1.
        currentTakenIndex++;
        if( currentTakenIndex >= cache.size )
        {
            currentTakenIndex = 0;
        }

        return cache[currentTakenIndex];
    }

    IEnumerator FillupAmmoCache()
    {
        if( prefab != null )
        {
            // Same sizing as FillupCache, but without the minimums on TTL and fire rate.
            int ammoCount = (int)(ammoTTL / (60.0f / currentFireRate));
            ammoCount = (ammoCount * ammoCountFactor);

            for (int i = 0; i < ammoCount + 5; i++)
            {
                ProjectileBase bulletObject = (Instantiate(prefab)) as ProjectileBase;

                bulletObject.OnDestroyEvent += new ProjectileBase.DestroyDelegate(DeactivateAmmo);
                bulletObject.CachedTransform.parent = _transform;
                bulletObject.CachedTransform.localPosition = Vector3.zero;

                bulletObject.CachedGameObject.SetActive(false);
                cache.Add(bulletObject);

                // One projectile per frame spreads the instantiation cost over ammoCount + 5
                // frames.
                yield return null;
            }
        }
    }

    private void DeactivateAmmo(ProjectileBase projectile)
    {
        projectile.CachedGameObject.SetActive(false);
    }

}
