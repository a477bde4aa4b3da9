using UnityEngine;

/// <summary>
/// Switches finished objects, such as killed wave enemies, off instead of destroying them.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;

	void Awake()
	{
		instance = this;
	}

	public void PoolObject(GameObject go)
	{
		go.SetActive(false);
	}
}
