/*
 * Round-robin pool of Sound instances made from one prefab name. GetNextSound and PlayNextSound
 * step through the cache and wrap back to 0, and OnDestroy destroys every cached sound object.
 * FillUpCache only records the prefab name and count; AddToCache is what fills the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPool : MonoBehaviour
{
	Transform _transform;
	string prefabName;
	
	List<Sound> cache = new List<Sound>();

	int currentTakenIndex = 0;
	int count;
	
	void Awake()
	{
		_transform = transform;
	}

	public void FillUpCache(string soundPrefabName, int amount)
	{
		prefabName = soundPrefabName;
		count = amount;
	}
	
	public Sound GetSound(int index)
	{
		if(cache == null || cache.Count == 0)
		{
			return null;
		}
		
		// An index past the end falls back to the first sound.
		if(index >= cache.Count)
		{
			index = 0;
		}
		
		return cache[index];
	}
	
	public Sound GetNextSound()
	{
		if(cache == null || cache.Count == 0)
		{
			return null;
		}
		
		// The index is advanced before use, so with three sounds the first call returns index 1,
		// then 2, then 0.
		currentTakenIndex++;
		if(currentTakenIndex >= cache.Count)
		{
			currentTakenIndex = 0;
		}
		return (cache[currentTakenIndex]);
	}
	
	public void PlayNextSound(Vector3 vPosition)
	{
		if(cache == null || cache.Count == 0)
		{
			return;
		}
		
		currentTakenIndex++;
		if(currentTakenIndex >= cache.Count)
		{
			currentTakenIndex = 0;
		}
		cache[currentTakenIndex].CachedTransform.position = vPosition;
		cache[currentTakenIndex].Play();
	}
	
	void AddToCache(string soundID)
	{
		if(prefabName != null)
		{
			for(int i=0; i<count; i++)
			{
				// Each pass adds whatever CreateSound returns for the prefab name, passing this
				// pool's transform.
				cache.AddRange(SoundManager.singleton.CreateSound(prefabName, _transform));
			}
		}
	}
	
	void OnDestroy()
	{
		if(cache != null)
		{
			foreach(Sound sound in cache)
			{
				if(sound == null)
				{
					continue;
				}
				
				Destroy(sound.gameObject);
			}
			cache.Clear();
		}
	}
}
