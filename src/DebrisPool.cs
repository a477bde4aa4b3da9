/*
 * Holds DebrisCollector prefab and buffer-size arrays for the inspector; it has no runtime
 * behaviour.
 */
using UnityEngine;

public class DebrisPool : MonoBehaviour
{
	public DebrisCollector[] debrisPrefabs;
	public int[] bufferSize;
	
	
	void Start()
	{
	}

	void Update()
	{
	}
}
