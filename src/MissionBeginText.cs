/*
 * Plays the "NumbersLeftToRight" clip on numberAnimation and hides itself a set time after the
 * clip stops. Update records the clip's time on every unpaused frame, so ContinuePlay can resume
 * from where it stood. Once the clip is no longer playing, Update counts down
 * timeToDeactivateAfterAnimation seconds. It then deactivates this object and the number panel.
 * OnEnable rearms the countdown.
 */
using UnityEngine;

public class MissionBeginText : MonoBehaviour
{
	public UIPanel numberAnimation;

	private float deActivatingTimer;

	private bool isDeActivating;

	public float timeToDeactivateAfterAnimation = 3f;

	private float resumeTime;

	public void PlayAnimation()
	{
		if (numberAnimation)
		{
			UnityEngine.Debug.Log("Number Animation Time: " + numberAnimation.animation["NumbersLeftToRight"].time);
			// The clip restarts only when its time is at or past its length or at zero, so a call
			// made mid-play does not jump it back to the start.
			if (numberAnimation.animation["NumbersLeftToRight"].time >= numberAnimation.animation["NumbersLeftToRight"].length
				|| (numberAnimation.animation["NumbersLeftToRight"].time <= 0.0f))
			{
				numberAnimation.gameObject.SetActive(true);
				numberAnimation.animation.Rewind("NumbersLeftToRight");
				numberAnimation.animation.Play("NumbersLeftToRight");
			}
		}
	}

	private void OnDisable()
	{
	}

	public void ContinuePlay()
	{
		// A resumeTime of zero means no time has been recorded, or the clip stood at its start, so
		// nothing is resumed.
		if (numberAnimation && resumeTime != 0.0f)
		{
			numberAnimation.animation["NumbersLeftToRight"].time = resumeTime;
			numberAnimation.animation.Play("NumbersLeftToRight");
		}
	}
	
	private void OnEnable()
	{
		isDeActivating = false;
	}
	
	private void Update()
	{
		// While the game is paused, Update returns before overwriting resumeTime, so the time from
		// the last unpaused frame is kept for ContinuePlay.
		if (Time.timeScale == 0.0f)
		{
			return;
		}

		if (numberAnimation)
		{
			resumeTime = numberAnimation.animation["NumbersLeftToRight"].time;
		}

		// Once the animation stops, the deactivation countdown starts once, and again only after
		// the object is enabled anew.
		if (numberAnimation && !isDeActivating && !numberAnimation.animation.isPlaying)
		{
			isDeActivating = true;
			deActivatingTimer = timeToDeactivateAfterAnimation;
		}

		// The timer drops by the frame time each frame; with 3 seconds and a steady 0.016 s frame,
		// it goes below zero on frame 188 and both objects are hidden.
		if (isDeActivating && deActivatingTimer > 0.0f)
		{
			deActivatingTimer -= Time.deltaTime;
			if (deActivatingTimer < 0.0f)
			{
				gameObject.SetActive(false);
				numberAnimation.gameObject.SetActive(false);
			}
		}
	}
}
