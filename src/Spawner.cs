using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn point of a wave. Spawn creates a copy of the given object at this point, facing as the
/// spawner faces, and returns its DestroyableObject to the wave, which places and starts it.
/// </summary>
public class Spawner : MonoBehaviour
{
	private Transform _cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	/// <summary>
	/// An AI spawned as leader starts a new, empty squadron in the given formation; one spawned
	/// otherwise is a follower, and the wave gives it its leader and slot. Returns null when there
	/// is nothing to spawn.
	/// </summary>
	public DestroyableObject Spawn(Wave wave, GameObject prefab, AI.Squadron_Formation formation, bool isLeader)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject spawned = Instantiate(prefab, CachedTransform.position, CachedTransform.rotation) as GameObject;
		AI ai = spawned.GetComponent<AI>();
		if (ai != null)
		{
			ai.isLeader = isLeader;
			ai.squardonLeader = null;
			if (isLeader)
			{
				ai.squadron.formation = formation;
				ai.squadron.list = new List<Ship>();
			}
		}
		return spawned.transform.GetComponentInChildren<DestroyableObject>();
	}
}
