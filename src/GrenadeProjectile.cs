/*
 * A lobbed projectile that arcs above the planet and blasts everything in its collector when it
 * comes down. OnEnable records the launch time and the starting distance from the planet centre.
 * Each physics step turns elapsed time into a ballistic height, steers forward toward that
 * distance and advances the body. When the distance falls to the shield surface, the holder is
 * hidden, hit effects play, and DoRangeDamage damages the collected targets one per frame before
 * Remove. Base FixedUpdate is not called, so no TTL applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GrenadeProjectile : ProjectileBase
{
    public float speed = 5.0f;

    //20130422
    protected float launchTime;
    protected float highest;
    protected float startingHeight;

    private Vector3 vDirForward;
    private Vector3 vNextPosition;
    private Vector3 vDirToCenter;
    private float distanceToCenter;
    private Vector3 vNextoPosition;

    protected override void OnStart()
    {
        SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(onHitSoundID);
    }

    //19102013
    public override void OnEnable()
    {
        base.OnEnable();
        // The holder is hidden on impact, so a reused projectile must show it again.
        projectileHolder.SetActive(true);

        if(SessionManager.Instance !=null ) {
            Planet currentPlanet = SessionManager.Instance.CurrentPlanet;

            if(SessionManager.Instance.CurrentPlanet != null)
            {
                Vector3 vPlanetCenter = currentPlanet.GetCenter();
                startingHeight = Vector3.Distance(transform.position,vPlanetCenter);
            }
        }
        launchTime = Time.time;
    }

    //20130626 v7
    protected override void FixedUpdate()
    {
        // Once the holder is hidden at impact this returns early, so the impact branch fires once
        // per flight.
        if(!projectileHolder.activeSelf || !CachedGameObject.activeSelf)
        {
            return;
        }
        //20130422
        float flightTime = Time.time - launchTime;
        // Height above the start under gravity 9.81. With speed 5 it peaks near 1.27 at 0.51 s and
        // returns to 0 near 1.02 s. After that it goes negative until the impact check below.
        float height = speed * flightTime + 0.5f *-9.81f*flightTime*flightTime;

        if (height > highest)
        {
            highest = height;
        }

        vDirForward = _cachedTransform.forward * 2;
        vNextPosition = _cachedTransform.position + vDirForward;

        //20130702
        currentPlanet = SessionManager.Instance.CurrentPlanet;
        vDirToCenter = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
        distanceToCenter = startingHeight + height;

        vNextoPosition = _cachedTransform.position + vDirForward;


        //calcutlate again to get a normalized directio from the center

        vDirToCenter = currentPlanet.GetDirectionFromCenter(vNextPosition);
        

        vNextPosition = vDirToCenter * distanceToCenter;

        Quaternion lookRotation = Quaternion.FromToRotation(_cachedTransform.forward,(vNextPosition - _cachedTransform.position).normalized) * _cachedTransform.rotation;
        _cachedTransform.rotation =Quaternion.Slerp(_cachedTransform.rotation,lookRotation, Time.deltaTime*5);

        
        //BEGIN 20130422
        vNewPosition = MathS.Vector3Lerp(_cachedTransform.position,vNextoPosition,Time.deltaTime*5);
        
        _cachedTransform.position = vNewPosition;
        //END 20130422

        if(projectileHolder.activeSelf) {

            // Impact happens at the shield radius scaled by the planet's x scale; radius 10 at
            // scale 2 means a distance of 20.
            if(distanceToCenter <= currentPlanet.GetCurrentShield().radius*currentPlanet._cachedTransform.localScale.x)
            {
                ParticlePlayer particle = ParticlePool.Instance.GetParticle(onHitParticle.name);

                if(particle != null)
                {
                    particle.CachedGameObject.SetActive(false);
                    particle.CachedTransform.position = _cachedTransform.position;
                    particle.CachedTransform.rotation = _cachedTransform.rotation;
                    particle.CachedGameObject.SetActive(true);
                }

                projectileHolder.SetActive(false);

                SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(onHitSoundID,_cachedTransform.position);

                StartCoroutine(DoRangeDamage(null));

            }
        }
    }
	
	protected IEnumerator DoRangeDamage(CollisionInfo info)
	{
		// Disabling the collector keeps the list from changing while it is walked.
		targetCollector.enabled = false;

		while(targetCollector.collectedList.Count > 0)
		{
			if(targetCollector.collectedList[0] == null)
			{
				targetCollector.collectedList.RemoveAt(0);
				continue;
			}
			DestroyableObject target = targetCollector.collectedList[0];
			target.CheckCollision(CachedGameObject,defaultDamage,target.GetStats().isImmortal);
			// A target that died has left the list already; one that survived leaves it here.
			targetCollector.collectedList.Remove(target);

			// Handles one target per frame, so three targets take three frames before Remove.
			yield return null;
		}
		
		Remove();
		
		targetCollector.enabled = true;
		targetCollector.collectedList.Clear();
	}
}
