/*
 * Mine that arms through its "Mine_arm" animation, waits for an enemy to enter its trigger, then
 * plays the animation backwards and explodes, damaging whatever the trigger holds. OnStart wires
 * the trigger events and prepares a hidden explosion child, and UpdateStats sizes the trigger from
 * the upgrade level. Detonate is refused while the animation still runs forward at speed 1.
 * StopAnimation sets the speed to 0, which unblocks Detonate and lets StartDetonate start the
 * reverse play. DoDamage then works through the collected list one target per frame before
 * destroying the mine.
 */
using UnityEngine;
using System.Collections;

public class Mine : Buildable
{
	public Animation animationComponent;
	public GameObject explosionEffect;
	public TriggerCollector triggerCollector;

	public float damage;
	public float range;

	float timeToDetanation;
	bool armed = false;
	GameObject explosionInstance;
	SoundPool soundPool;
	DestroyableObject[] objectsInRange;
	
	protected override void OnStart()
	{
		objectsInRange = new DestroyableObject[10];
		triggerCollector.TargetAddEvent += StartDetonate;
		triggerCollector.TargetRemoveEvent += OutOfRange;

		// The explosion is made now and kept hidden, so DoDamage only has to detach and show it.
		explosionInstance = Instantiate(explosionEffect) as GameObject;
		explosionInstance.transform.parent = transform;
		explosionInstance.transform.localPosition = Vector3.zero;
		explosionInstance.transform.localRotation = Quaternion.identity;
		explosionInstance.gameObject.SetActive(false);
		
		GameObject soundGO = new GameObject("SoundPool");
		soundPool = soundGO.AddComponent<SoundPool>();
		soundPool.FillUpCache("Explosion_Bomb", 1);
	}
	
	public override void UpdateStats()
	{
		UpgradeInfo currentLevelInfo = GetComponent<UpgradeInfo>();
		
		// Without an UpgradeInfo, damage and range keep their inspector values.
		if( currentLevelInfo != null )
		{
			UpgradeInfo.Upgrade upgrade = currentLevelInfo.GetCurrentUpgrade();
			
			foreach( UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values )
			{
				if( value.valueName.CompareTo("Dmg") == 0 )
				{
					damage = value.upgradeValue;
					continue;
				}
				if( value.valueName.CompareTo("Range") == 0 )
				{
					range = value.upgradeValue;
					continue;
				}
			}
		}
		
		// The cast requires the trigger collector's collider to be a SphereCollider.
		SphereCollider trigger = (SphereCollider)triggerCollector.collider;
		trigger.radius = range;
	}

	protected override void OnStateChange(STATE state)
	{
		base.OnStateChange(state);

		if( currentState != state && state == STATE.ACTIVATED )
		{
			animationComponent.Play("Mine_arm");
		}
	}

	void OutOfRange(DestroyableObject target)
	{
	}

	void StartDetonate(DestroyableObject target)
	{
		if( target.GetComponent<AI>() != null )
		{ // near enemy - explode
			// Speed 0 marks an armed, resting mine, and playing at -1 runs the arming animation in
			// reverse. A mine still arming at speed 1 ignores the enemy.
			if (animationComponent["Mine_arm"].speed == 0.0f)
				{
					animationComponent["Mine_arm"].speed = -1;
					animationComponent.Play("Mine_arm");
				}
		}
	}
	
	public void Detonate()
	{
		if (animationComponent != null)
		{
			if (animationComponent["Mine_arm"].speed == 1)
			{
				return;	
			}
		}
		StartCoroutine (DoDamage ());
	}

	public void StopAnimation()
	{
		animationComponent["Mine_arm"].speed = 0;
		// Once stopped, a mine that already holds targets detonates at once, and Detonate no
		// longer blocks because the speed is 0.
		if (triggerCollector.collectedList.Count > 0) 
		{
			Detonate();
		}
	}
				
	protected override void OnDie()
	{
		Detonate();
	}

	IEnumerator DoDamage()
	{
		if( explosionInstance )
		{
			// Unparenting keeps the explosion alive after Destroy(gameObject) below removes the
			// mine.
			explosionInstance.transform.parent = null;
			explosionInstance.gameObject.SetActive(true);
		}

		// Only null entries are removed here; the first entry is damaged once per frame until the
		// collected list is empty.
		while(triggerCollector.collectedList.Count > 0)
		{
			if(triggerCollector.collectedList[0] == null)
			{
				triggerCollector.collectedList.RemoveAt(0);
				continue;
			}

			triggerCollector.collectedList[0].CheckCollision(cachedGO, damage, triggerCollector.collectedList[0].GetStats().isImmortal);
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
