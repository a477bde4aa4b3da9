/*
 * Holds a damageable object, its collider and a transform, with no behaviour.
 */
using UnityEngine;

public class CollisionInfo : MonoBehaviour
{
	public DestroyableObject targetObject;
	public Collider targetCollider;
	public Transform _cachedTransform;
}
