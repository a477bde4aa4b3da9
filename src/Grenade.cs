/*
 * A fuse-timed explosive. Each physics step subtracts deltaTime from fuseTime; once it drops below
 * zero, the grenade spawns its explosion effect at its position and destroys itself. The base
 * class's surface movement and TTL never run, because base.FixedUpdate is not called.
 */
using UnityEngine;

//20130423 v3

public class Grenade : ProjectileBase
{
    public ParticleSystem explosionEffect;
    public AudioClip explosionSound;

    public float fuseTime = 2;

    Transform _transform;

    protected override void OnStart()
    {
        _transform = transform;
    }

    protected override void FixedUpdate()
    {
        //20130630
        Planet currentPlanet = null;

        if(SessionManager.Instance != null)
        {
            currentPlanet = SessionManager.Instance.CurrentPlanet;
        }

        if(currentPlanet)
        {
            float safeRange = currentPlanet.GetCurrentShield().radius;

            float scale = currentPlanet.transform.localScale.x;

            safeRange *= scale;
        }

        //BEGIN 20130421 v5

        fuseTime -=Time.deltaTime;

        if (fuseTime < 0 )
        {
            if(explosionEffect) {
                Instantiate(explosionEffect,_transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
        
        //END 20130421
    }
}
