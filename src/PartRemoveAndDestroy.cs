/*
 * Slides its GameObject in world space from a start to an end point over half a second, calls
 * OnPartMoveEndedDelegate, and then destroys the whole GameObject. StopRemove cuts this short,
 * calls the same callback, and destroys only this component, so the object survives where it
 * stopped.
 */
using System;
using System.Collections;
using UnityEngine;

public class PartRemoveAndDestroy : MonoBehaviour
{
	public delegate void OnPartMoveToEnded(PartRemoveAndDestroy p);

	public OnPartMoveToEnded OnPartMoveEndedDelegate;
	private Vector3 vStartPosition;
	private Vector3 vEndPosition;
	private Transform _transform;
	private GameObject _gameObject;
	private float animationTime = 0.5f;

	private void Awake()
	{
		_transform = base.transform;
		_gameObject = base.gameObject;
	}

	public void StartRemove(Vector3 startPosition, Vector3 endPosition)
	{
		vStartPosition = startPosition;
		vEndPosition = endPosition;
		StartCoroutine(RemoveAndDestroy());
	}

	/// <summary>
	/// The callback fires on both paths, but only the finished path destroys the GameObject;
	/// stopping early destroys just this component.
	/// </summary>
	public void StopRemove()
	{
		StopAllCoroutines();
		if (OnPartMoveEndedDelegate != null)
		{
			OnPartMoveEndedDelegate(this);
		}
		UnityEngine.Object.Destroy(this);
	}

	private IEnumerator RemoveAndDestroy()
	{
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			lerpTime += Time.deltaTime / animationTime;
			_transform.position = MathS.Vector3Lerp(vStartPosition, vEndPosition, lerpTime);
			yield return null;
		}
		if (OnPartMoveEndedDelegate != null)
		{
			OnPartMoveEndedDelegate(this);
		}
		// The whole GameObject is destroyed here, unlike in StopRemove.
		UnityEngine.Object.Destroy(_gameObject);
		yield break;
	}
}
