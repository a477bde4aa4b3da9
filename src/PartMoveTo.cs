/*
 * Moves its GameObject in world space from a start point to an end point over animationTime
 * seconds. It reports the end through OnMoveToEndedDelegate and then removes only this component,
 * so the object stays where it stopped. StopMoving reports and removes early, leaving the object
 * mid-path.
 */
using System;
using System.Collections;
using UnityEngine;

public class PartMoveTo : MonoBehaviour
{
	public delegate void OnMoveToEnded(PartMoveTo partToMove);

	public float animationTime = 0.5f;
	public OnMoveToEnded OnMoveToEndedDelegate;
	private Vector3 vStartPosition;
	private Vector3 vEndPosition;
	private Transform _transform;

	private void Awake()
	{
		_transform = base.transform;
	}

	public void StartMoving(Vector3 startPosition, Vector3 endPosition)
	{
		vStartPosition = startPosition;
		vEndPosition = endPosition;
		StartCoroutine(MoveTo());
	}

	public void StopMoving()
	{
		if (OnMoveToEndedDelegate != null)
		{
			// The callback runs before the coroutine is stopped, so a listener sees the part at
			// its current, partly moved position.
			OnMoveToEndedDelegate(this);
		}
		StopAllCoroutines();
		UnityEngine.Object.Destroy(this);
	}

	private IEnumerator MoveTo()
	{
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			// The move lasts animationTime seconds. The last step may push lerpTime past 1; whether
			// the position overshoots depends on MathS.Vector3Lerp.
			lerpTime += Time.deltaTime / animationTime;
			// With animationTime 0.5 at 60 frames per second, each step adds about 0.033, so the
			// move takes about 30 frames.
			_transform.position = MathS.Vector3Lerp(vStartPosition, vEndPosition, lerpTime);
			yield return null;
		}
		if (OnMoveToEndedDelegate != null)
		{
			OnMoveToEndedDelegate(this);
		}
		UnityEngine.Object.Destroy(this);
		yield break;
	}
}
