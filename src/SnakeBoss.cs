/*
 * Runs a snake boss that alternates between crawling toward the player and curling up to fire.
 * OnMove counts curlTimer up while tail parts remain. When it reaches timeToCurl, the boss stops,
 * curls, switches its side turrets off and starts ShootTurrets. ShootTurrets fires rocket volleys
 * and then calls UnCurl, which resets the timer and turns the side turrets back on. Destroying a
 * tail part interrupts the volleys and lifts immortality from the next part, and from the boss
 * once no parts remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SnakeBoss : AI {
	/// <summary>
	/// Index ranges into the weapons array: front guns 0–1, side turrets 2–12, rocket launchers
	/// 13–15.
	/// </summary>
	public enum WeaponIndex : int {
		FRONTGUN_START = 0,
		FRONTGUN_END = 1,
		SIDETURRET_START = 2,
		SIDETURRET_END = 12,
		ROCKETLAUNCHER_START = 13,
		ROCKETLAUNCHER_END = 15,
	}; 
	public float timeToCurl = 5.0f;
	public float timeToUnCurl = 10.0f;
	public float turnToPlayerDistance = 20.0f;
	
	public Animator animator;


	
	private float curlTimer;
	private float unCurlTimer;
	
	private bool bDidFaceToPlayer = false;
	
	public Transform headTransform;
	
	public List<DestroyableObject> tailParts = new List<DestroyableObject>();

	private int partsDestroyed = 0;

	private bool cancelMissleTurrets = false;

	private int timesMisslesShoot = 3;
	
	/// <summary>
	/// Music is started only if it is not already playing, so landing again does not restart the
	/// track.
	/// </summary>
	protected override void OnLanding () {
		base.OnLanding ();
		if (!SingletonMonoBehaviour<SoundManager>.singleton.IsMusicPlaying ("BossFight"))
			SingletonMonoBehaviour<SoundManager>.singleton.PlayFromPlayList ("BossFight");	
	}

	protected override void OnStart()
	{
		base.OnStart();
		unCurlTimer = timeToUnCurl;
	}
	
	protected override void OnAwake()
	{
		base.OnAwake();	
		CollectParts ();
	}

	void CollectParts()
	{
		for (int i=0;i<tailParts.Count;i++) 
		{
			// Subscriptions made here are removed in OnPartDie for dead parts and in OnDestroy for
			// the rest.
			tailParts[i].OnDieEvent+= OnPartDie;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable ();
	}

	void OnDestroy()
	{
		for (int i=0;i<tailParts.Count;i++) 
		{
			tailParts[i].OnDieEvent -= OnPartDie;
		}
	}

	/// <summary>
	/// Advances the animator's PartDestroyed count and sets cancelMissleTurrets so a running volley
	/// stops early. Parts are destroyed in list order: after one is removed, only the new first
	/// part becomes vulnerable.
	/// </summary>
	void OnPartDie(DestroyableObject part)
	{
		int index = tailParts.IndexOf(part);	
		partsDestroyed++;
		cancelMissleTurrets = true;
		animator.SetInteger ("PartDestroyed", partsDestroyed);

		if(index > -1)
		{
			tailParts[index].OnDieEvent -= OnPartDie;
			tailParts.RemoveAt(index);
		}
		if(tailParts.Count > 0)
			tailParts[0].GetStats().isImmortal = false;
		if(tailParts.Count == 0)
			GetStats().isImmortal = false;
	}

    protected override void OnDie()
    {
        animator.SetBool("Dead", true);
        if (GameCenter.Instance.IsUserAuthenticated())
        {
            GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.ThirdBoss), 100.0f);
        }
        StartCoroutine(WaitDieAnimation());
    }

	IEnumerator WaitDieAnimation()
	{
		// Waits for the length of the state playing when the coroutine starts before running the
		// base death handling.
		yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
		base.OnDie ();
	}
	
	protected override void OnMove()
	{		
		Planet currentPlanet = SessionManager.Instance.CurrentPlanet;
		
		if (currentPlanet == null) {
			return;
		}
                
        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

		// Once the tail is gone curlTimer stops advancing, so the boss never curls again and just
		// has its immortality cleared.
		if(curlTimer < timeToCurl)
		{
			if(tailParts.Count > 0)
			{
				curlTimer += Time.deltaTime;
			} else
			{
				if(m_stats.isImmortal)
					m_stats.isImmortal = false;
			}
			// Curl setup happens once, on the frame the timer crosses the threshold; while curled,
			// curlTimer stays at or above timeToCurl and this whole block is skipped until UnCurl
			// resets it.
			if(curlTimer >= timeToCurl)
			{
				currentSpeed = 0.0f;
				animator.SetBool("Curl", true);
				unCurlTimer = 0.0f;
				StartCoroutine(ShootSideTurrets(false, 0.0f));
				StartCoroutine(ShootTurrets());

			} else
			{
				currentSpeed = Mathf.Lerp (currentSpeed, m_stats.speed, Time.deltaTime * 3.0f);
				Vector3 dirFromFenter = currentPlanet.GetDirectionFromCenter (CachedTransform.position);
                Vector3 playerDirFromCenter = currentPlanet.GetDirectionFromCenter(playerShip.CachedTransform.position);
				float distanceToPlayer = MathTools.DistanceOnSphere (dirFromFenter, 
				                                                     playerDirFromCenter, 
				                                                     currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x);

				// Beyond turnToPlayerDistance the boss steers toward the player and the Turn
				// parameter eases toward the sideways dot product; closer in, Turn eases back to
				// 0.
				if(distanceToPlayer > turnToPlayerDistance)
				{
                    Vector3 vDirToPlayer = playerShip.CachedTransform.position - _cachedHullHolderTransform.position;
					vDirToPlayer.Normalize ();			
					Vector3 vSteer = Vector3.zero;

					vSteer.x = Vector3.Dot (_cachedTransform.transform.right, vDirToPlayer);
					vSteer.y = Vector3.Dot (-_cachedTransform.forward, vDirToPlayer);

					SetLookDir (vSteer);

					float xDir = Vector3.Dot(_cachedHullHolderTransform.right, vDirToPlayer);
					animator.SetFloat("Turn", Mathf.Lerp(animator.GetFloat("Turn"), xDir, Time.deltaTime * m_stats.rotationSpeed / 2.0f));	
				}else{
					animator.SetFloat("Turn", Mathf.Lerp(animator.GetFloat("Turn"), 0.0f, Time.deltaTime * m_stats.rotationSpeed));	
				}
			}
		} 
		
		base.OnMove();
	}
	
	/// <summary>
	/// Sets shootAutomatic on side turret indices from SIDETURRET_START up to, not including,
	/// SIDETURRET_END, changing one per frame after the optional delay.
	/// </summary>
	IEnumerator ShootSideTurrets(bool bShoot,float fDelay)
	{
		if(fDelay > 0.0f)
		{
			yield return new WaitForSeconds(fDelay);
		}
		for (int i = (int)WeaponIndex.SIDETURRET_START; i < (int)WeaponIndex.SIDETURRET_END; i++) 
		{
			if(weapons[i] != null)
				weapons[i].shootAutomatic = bShoot;
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	private void UnCurl()
	{
		animator.SetBool("Curl", false);
		// Resetting curlTimer restarts the crawl phase, and the side turrets resume two seconds
		// later.
		curlTimer = 0.0f;
		StartCoroutine(ShootSideTurrets(true, 2.0f));
	}
	
	/// <summary>
	/// After three seconds, fires up to timesMisslesShoot volleys, each firing launchers 13–15 one
	/// per frame and then waiting the first launcher's cooldown.
	/// </summary>
	IEnumerator ShootTurrets()
	{
		yield return new WaitForSeconds(3);
		int times = 0;
		while(times < timesMisslesShoot)
		{
			for (int i = (int)WeaponIndex.ROCKETLAUNCHER_START; i <= (int)WeaponIndex.ROCKETLAUNCHER_END; i++) 
			{
				if(weapons[i] != null)
                {
					// The flag is checked before each shot and after each volley, so a part dying
					// mid-volley stops firing at once.
					if(cancelMissleTurrets) break;
					weapons[i].Shoot();
					yield return new WaitForEndOfFrame();
				}
			}
			if(cancelMissleTurrets) break;
			yield return new WaitForSeconds(weapons[(int)WeaponIndex.ROCKETLAUNCHER_START].GetCoolDown);
			times++;

		}



        // When interrupted, waits for the current animation before uncurling; the flag is then
        // cleared so the next curl fires normally.
        if (cancelMissleTurrets)
        {
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
        }

		cancelMissleTurrets = false;
		
		UnCurl();
	}
}
