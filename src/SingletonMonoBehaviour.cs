using System;
using UnityEngine;

/// <summary>
/// Base of the managers that exist once. singleton is the first instance to wake up, or, when none
/// has claimed it (a subclass that declares its own Awake hides this one) or the one it held has
/// been destroyed, the live instance found in the scene. A second instance is left alone and does
/// not take over; keeping the instance across scene loads is up to its object.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T singleton
	{
		get
		{
			if (instance == null)
				instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
			return instance;
		}
	}

	private void Awake()
	{
		if (instance == null)
			instance = this as T;
	}
}

/// <summary>
/// Claims the singleton of every manager in the scene at once, before any Start runs.
/// </summary>
public static class SingletonMonoBehaviour
{
	public static void Ensure()
	{
		foreach (UnityEngine.Object behaviour in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
				{
					type.GetProperty("singleton").GetValue(null, null);
				}
			}
		}
	}
}
