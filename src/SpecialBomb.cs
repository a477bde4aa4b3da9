/*
 * Timed bomb that pulses its colour faster as its countdown runs out. On activation it hides its
 * mesh, shows a detached explosion and damages whatever its trigger has collected. OnStart samples
 * the material colour and sets the two pulse thresholds from timeToActivate, and OnUpdate drives
 * the pulse from the inherited activateTimer.
 */
using UnityEngine;
using System.Collections;

public class SpecialBomb : SpecialWeapon
{	
	public Renderer bombGraphics;
	public GameObject explosionEffect;
	public TriggerCollector triggerCollector;

	Color originalColor;
	Color nextColor;
	float lerp;
	int lerpDirection = 1;

	public float damage = 30.0f;

	float mediumLevel;
	float lowLevel;
	
	public string peepSoundID = string.Empty;
	public string explosionSoundID = string.Empty;
	
	protected GameObject effect;
	
	protected override void OnStart()
	{
		base.OnStart();
	
		originalColor = bombGraphics.material.GetColor("_Color");
		nextColor = originalColor;
		nextColor.a = 1.0f;
		mediumLevel = timeToActivate * 0.8f;
		lowLevel = timeToActivate * 0.5f;
		
		// The peep sound is started and stopped at once so that soundInstance holds an instance,
		// which SpecialWeapon destroys along with the bomb.
		soundInstance = SoundManager.singleton.Play(peepSoundID, transform.position);
		soundInstance.Stop();
		
		if(explosionEffect)
		{
			effect = Instantiate(explosionEffect, transform.position, Quaternion.identity) as GameObject;
			effect.transform.parent = CachedTransform;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localRotation = Quaternion.identity;
			effect.SetActive(false);
		}

		SoundManager.singleton.PoolSound(explosionSoundID);
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
				
		if(bombGraphics)
		{			
			// Lerp ping-pongs between the original colour and its opaque copy; Color.Lerp clamps
			// the small overshoot past 0 or 1.
			if(lerp > 1.0f || lerp < 0.0f)
			{
				lerpDirection *= -1;
			}
	
			// timeFactor is the number of seconds per sweep. With timeToActivate 10, a sweep takes
			// 2 s until 8 s remain, 0.3 s until 5 s remain, then 0.1 s.
			float timeFactor = 2.0f;
			if(activateTimer < lowLevel)
			{
				timeFactor = 0.1f;
			}
			else if(activateTimer < mediumLevel)
			{
				timeFactor = 0.3f;
			}
			
			lerp += (Time.deltaTime / timeFactor) * lerpDirection;
			bombGraphics.material.SetColor("_Color", Color.Lerp(originalColor, nextColor, lerp));
		}
	}
	
	protected override void OnActivate()
	{
		StartCoroutine (DoDamage ());
	}
	
	/// <summary>
	/// Hides the bomb mesh, then damages the head of the collected list once per frame, taking each
	/// damaged target out of the list, until the list is empty, and finally destroys the bomb.
	/// </summary>
	protected virtual IEnumerator DoDamage()
	{
		bombGraphics.gameObject.SetActive( false );
		
		SoundManager.singleton.Play(explosionSoundID,transform.position );
		
		if(effect)
		{
			effect.transform.parent = null;
			effect.SetActive(true);
		}
	
		while(triggerCollector.collectedList.Count > 0)
		{			
			if(triggerCollector.collectedList[0] == null)
			{
				triggerCollector.collectedList.RemoveAt(0);
				continue;
			}
			
			DestroyableObject target = triggerCollector.collectedList[0];
			target.CheckCollision(CachedGameObject, damage, target.GetStats().isImmortal);
			// Remove drops the first matching entry, which is the one just damaged at index 0.
			triggerCollector.collectedList.Remove(target);
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
