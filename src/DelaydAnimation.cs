/*
 * Stops the animation at Start and plays it after a random delay within the range. It then either
 * removes itself or, with randomizeAgainAfterPlay, draws a new delay once playback ends.
 */
using UnityEngine;

public class DelaydAnimation : MonoBehaviour
{
	[System.Serializable]
	public class MinMax
	{
		public float min;
		public float max;
	}

	public MinMax startTimeRange;
	public Animation targetAnimation;
	public bool randomizeAgainAfterPlay = false;

	private float startTime;
	private float starTimer;
	private bool animationStarted = false;

	void Start ()
	{
		if (targetAnimation)
		{
			targetAnimation.Stop ();
		}
		startTime = Random.Range (startTimeRange.min, startTimeRange.max);
	}

	void Update ()
	{
		// A delay of zero or less never triggers playback.
		if (startTime > 0)
		{
			startTime -= Time.deltaTime;
			if (startTime <= 0)
			{
				targetAnimation.Play ();
				animationStarted = true;
				if (!randomizeAgainAfterPlay)
				{
					Destroy (this);
				}
			}
		}

		if (randomizeAgainAfterPlay && animationStarted && !targetAnimation.isPlaying)
		{
			animationStarted = false;
			startTime = Random.Range (startTimeRange.min, startTimeRange.max);
		}
	}
}
