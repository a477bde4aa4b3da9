/*
 * Singleton pool of DebrisCollector instances kept inactive under this transform and keyed by
 * prefab name. Awake builds all copies up front, so nothing is instantiated during play.
 * GetFreeCollector hands one out, and DebrisCollector returns itself through PushCollectorBack
 * when its pieces are done.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebrisCollectorPool : MonoBehaviour {

	public static DebrisCollectorPool Instance;

	public int[] bufferSize;
	public int maxBufferSize = 50;

    public List<DebrisCollector> collectorPrefabs = new List<DebrisCollector>();

    private Transform _cachedTransform; 

    private Dictionary<string, BetterList<DebrisCollector>> collectorPool = new Dictionary<string, BetterList<DebrisCollector>>();
	
	void Awake()
	{
		// The latest instance to wake replaces Instance; earlier instances are not destroyed.
		Instance = this;
        _cachedTransform = transform;

		for (int p = 0; p < collectorPrefabs.Count; p++)
		{
			// bufferSize needs an entry for each prefab index, and each entry is capped; for
			// example, a size of 80 with maxBufferSize 50 builds 50 copies.
			int bSize = Mathf.Min(bufferSize[p], maxBufferSize);

			for (int i = 0; i < bSize; i++)
			{
				// The first copy of a prefab creates its list, and later copies are added to it.
				if(collectorPool.ContainsKey(collectorPrefabs[p].name))
				{
					DebrisCollector collector = Instantiate(collectorPrefabs[p]) as DebrisCollector;
					collector.name = collectorPrefabs[p].name;
					collector.gameObject.SetActive(false);
					collector.transform.parent = transform;

					collectorPool[collectorPrefabs[p].name].Add(collector);
				}
				else
				{
					DebrisCollector collector = Instantiate(collectorPrefabs[p]) as DebrisCollector;
					collector.name = collectorPrefabs[p].name;
					collector.transform.parent = transform;
					collector.gameObject.SetActive(false);
					
					BetterList<DebrisCollector> pool = new BetterList<DebrisCollector>();
					pool.Add(collector);
					
					collectorPool.Add(collectorPrefabs[p].name, pool);
				}
			}
		}
	}
	
	public DebrisCollector GetFreeCollector(string name)
	{
		// Returns null when the name has no pool or all of its copies are handed out.
		if (collectorPool.ContainsKey(name) && collectorPool[name].size > 0)
		{
			return collectorPool[name].Pop();
		} 
		else
		{
			return null;
		}
	}

    public void PushCollectorBack(string name, DebrisCollector collector)
    {

        // Collectors whose name has no pool are not stored.
        if (collectorPool.ContainsKey(name))
        {
            collector.CachedTransform.parent = _cachedTransform;
            collectorPool[name].Add(collector);
        }
    }
}
