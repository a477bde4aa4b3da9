/*
 * Reparents the object to a given transform and slides its local position to the parent's origin
 * over about half a second. Then it calls OnMoveToParentEndedDelegate and removes this component.
 */
using System;
using System.Collections;
using UnityEngine;

public class PartMoveToParent : MonoBehaviour
{
	public delegate void OnMoveToParentEnded(PartMoveToParent parent);

	public float animationTime = 0.25f;
	public OnMoveToParentEnded OnMoveToParentEndedDelegate;
	private Transform _parent;
	private Transform _transform;
	private Vector3 vStartPosition;

	private void Awake()
	{
		_transform = base.transform;
	}

	public void StartMoving(Transform parent)
	{
		_parent = parent;
		_transform.parent = _parent;
		// The object is reparented first, so the start is its offset in the new parent's space;
		// the lerp toward zero then ends on the parent's origin.
		vStartPosition = _transform.localPosition;
		StartCoroutine(MoveToParent());
	}

	public void StopMoving()
	{
		// Stopping early does not call the callback and leaves the object at its current local
		// offset.
		StopAllCoroutines();
		UnityEngine.Object.Destroy(this);
	}

	private IEnumerator MoveToParent()
	{
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			// Dividing by 0.5 makes lerpTime reach 1 after about half a second of frames.
			lerpTime += Time.deltaTime / 0.5f;
			_transform.localPosition = MathS.Vector3Lerp(vStartPosition, Vector3.zero, lerpTime);
			yield return null;
		}
		if (OnMoveToParentEndedDelegate != null)
		{
			OnMoveToParentEndedDelegate(this);
		}
		UnityEngine.Object.Destroy(this);
		yield break;
	}
}
