/*
 * Bomb variant that stuns instead of damaging. On activation it shows the explosion, then disables
 * and stuns each collected Ship subclass, one per frame, before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class SpecialEmp : SpecialBomb
{	
	protected override void OnActivate()
	{
		StartCoroutine (DoDamage ());
	}
	
	protected override IEnumerator DoDamage()
	{
		SoundManager.singleton.Play(explosionSoundID,transform.position );
		
		effect.transform.parent = null;
		effect.SetActive(true);

		DestroyableObject[] enemys = new DestroyableObject[triggerCollector.collectedList.Count];
		// Copying to an array fixes the targets at the moment of the blast, so changes to the
		// collected list during the yields do not disturb the loop.
		triggerCollector.collectedList.CopyTo(enemys);
	
		foreach(DestroyableObject ai in enemys)
		{	
			if(ai == null)
			{
				continue;
			}
			
			// IsSubclassOf is false for the Ship type itself, so only derived ship types are
			// stunned.
			if(!ai.GetType().IsSubclassOf(typeof( Ship )))
			{ 
				continue;
			}

			ai.enabled = false;
			
			AIStunned stunned = ai.GetComponent<AIStunned>();
			if(!stunned)
			{
				ai.gameObject.AddComponent<AIStunned>();
			}
			else
			{
				stunned.Reset();
			}

			yield return null;
		}
			
		Destroy(gameObject);
	}
}
