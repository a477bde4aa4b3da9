/*
 * Turns a projectile into a chain-lightning carrier. It keeps up to five bolt objects as children.
 * On each physics step it ties bolt i to the i-th target in targetCollector, stretches the bolt to
 * that target and deals a small hit. Movement over the planet surface and lifetime come from the
 * base class, which runs first in FixedUpdate. After that the speed factor eases down. OnStart
 * must fill the bolt list before FixedUpdate uses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallLighting : ProjectileBase
{
	public float currentRange;
	public TeslaProjectile teslaProjectileTemplate;
	
	private bool isShooting;
	private float rangeLerp;
	
	private List<Transform> enemiesInRange = new List<Transform>();
	private List<DestroyableObject> enemiesInRangeAIs = new List<DestroyableObject>();
	
	private List<int> removeList = new List<int>();
	
	Sound shootSoundInstance;

	/// <summary>
	/// Number of bolts; it also bounds the target loop in FixedUpdate.
	/// </summary>
	private int maxTeslaBolts = 5;
	
	private List<TeslaProjectile> teslaProjectiles = new List<TeslaProjectile>();
	/// <summary>
	/// Indices of bolts that have had a live target since the last OnStart.
	/// </summary>
	private List<int> activeBolts = new List<int>();

	//20130527 v1
	protected override void OnStart()
	{
		activeBolts.Clear();
		
		// Bolts made on an earlier call are reused and only missing ones are instantiated, so the
		// list never grows past maxTeslaBolts.
		for(int i = 0 ; i < maxTeslaBolts ; ++ i)
		{
			TeslaProjectile tp = null;
			
			if(teslaProjectiles.Count <= i)
			{
				tp = Instantiate(teslaProjectileTemplate) as TeslaProjectile;
				teslaProjectiles.Add(tp);
			}
			else	
			{
				tp = teslaProjectiles[i];
			}
			tp.gameObject.SetActive(false);
			
			tp.transform.parent = transform;
			tp.transform.localPosition = Vector3.zero;
			// Per-step damage: defaultDamage 4 gives about 0.067 per bolt per physics step,
			// roughly 3.3 a second at 50 steps a second.
			tp.defaultDamage = defaultDamage / 60;
		}
	}

    public override void OnEnable()
    {
        base.OnEnable();


        targetCollector.collectedList.Clear();
    }
	
	protected override void FixedUpdate ()
	{
		//20130630
		if(SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		{
			return;
		}
		
		base.FixedUpdate();
		
		// Eases toward 0.15. For example, from 1 with deltaTime 0.02 it closes 6% of the gap and
		// reaches about 0.95.
		speedFactorIncrease = Mathf.Lerp(speedFactorIncrease, 0.15f, Time.deltaTime * 3);
			
		if(teslaProjectiles.Count > 0)
		{	
			// Bolts map by index to collected targets; targets past the fifth get none, and bolts past
			// the last target are hidden.
			for(int i = 0 ; i < maxTeslaBolts ; ++ i)
			{
				if(i >= targetCollector.collectedList.Count)
				{
					teslaProjectiles[i].gameObject.SetActive(false);
					continue;
				}
				
				if(targetCollector.collectedList[i] != null)
				{		
					//20130529
					if(!teslaProjectiles[i].gameObject.activeSelf)
					{
						teslaProjectiles[i].gameObject.SetActive(true);
					}
					
					teslaProjectiles[i].SetEndPosition(targetCollector.collectedList[i].CachedTransform.position);
					
					if(!activeBolts.Contains(i))
					{
						activeBolts.Add(i);
					}
					
					// Each physics step deals the bolt's reduced damage.
					targetCollector.collectedList[i].CheckCollision(teslaProjectiles[i].gameObject,teslaProjectiles[i].defaultDamage,targetCollector.collectedList[i].GetStats().isImmortal);
					
				}
				else
				{
					teslaProjectiles[i].gameObject.SetActive(false);
				}
			}
		}
		
	}
	
}
