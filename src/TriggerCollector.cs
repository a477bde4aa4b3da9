using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the objects whose colliders are inside its trigger. A collider is mapped to its object
/// through the CollisionInfo on it. TargetAddEvent fires when an object enters, TargetRemoveEvent
/// when it leaves, and TargetDestroyed when a collected object dies or is destroyed; in each case
/// the list is already updated.
/// </summary>
public class TriggerCollector : MonoBehaviour
{
	public delegate void TargetDelegate(DestroyableObject target);

	public event TargetDelegate TargetAddEvent;
	public event TargetDelegate TargetRemoveEvent;
	public event TargetDelegate TargetDestroyed;

	/// <summary>
	/// In order of arrival. Users may remove entries themselves.
	/// </summary>
	public List<DestroyableObject> collectedList = new List<DestroyableObject>();

	void OnTriggerEnter(Collider other)
	{
		CollisionInfo info = other.GetComponent<CollisionInfo>();
		// An object with several colliders is collected once.
		if (info == null || info.targetObject == null || collectedList.Contains(info.targetObject))
		{
			return;
		}
		collectedList.Add(info.targetObject);
		info.targetObject.OnDieEvent += TargetDied;
		if (TargetAddEvent != null)
		{
			TargetAddEvent(info.targetObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		CollisionInfo info = other.GetComponent<CollisionInfo>();
		if (info == null || !collectedList.Remove(info.targetObject))
		{
			return;
		}
		info.targetObject.OnDieEvent -= TargetDied;
		if (TargetRemoveEvent != null)
		{
			TargetRemoveEvent(info.targetObject);
		}
	}

	/// <summary>
	/// Destroyed objects send no die event, so they are found as null entries here.
	/// </summary>
	void Update()
	{
		for (int i = collectedList.Count - 1; i >= 0; i--)
		{
			if (collectedList[i] == null)
			{
				DestroyableObject target = collectedList[i];
				collectedList.RemoveAt(i);
				if (TargetDestroyed != null)
				{
					TargetDestroyed(target);
				}
			}
		}
	}

	private void TargetDied(DestroyableObject target)
	{
		target.OnDieEvent -= TargetDied;
		// Only objects still in the list are announced: users may have taken entries out.
		if (collectedList.Remove(target) && TargetDestroyed != null)
		{
			TargetDestroyed(target);
		}
	}
}
