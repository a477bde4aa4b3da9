using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps finished objects, such as killed wave enemies, switched off for reuse instead of
/// destroying them.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;

	private List<GameObject> pooledObjects = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	public void PoolObject(GameObject go)
	{
		go.SetActive(false);
		if (!pooledObjects.Contains(go))
		{
			pooledObjects.Add(go);
		}
	}
}
