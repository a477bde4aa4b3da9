/*
 * Destroys one object from a list after waiting as long as the animator's current base-layer state
 * lasts.
 */
using System.Collections;
using UnityEngine;

public class AnimDestroy : MonoBehaviour
{
	public GameObject[] destroyList;

	public Animator animator;

	public void RemoveObject(int index)
	{
		// The delay is read once, at call time, from layer 0, and each call starts its own timer.
		StartCoroutine(WaitForRemove(animator.GetCurrentAnimatorStateInfo(0).length, index));
	}

	private IEnumerator WaitForRemove(float seconds, int removeIndex)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(destroyList[removeIndex]);
	}
}
