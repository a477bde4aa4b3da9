/*
 * Plays a scale tween once forward and then back each time StartTween is called. Calls made while
 * that round trip is running are ignored.
 */
using UnityEngine;

public class MultiplierElement : MonoBehaviour
{
	public UILabel label;
	public UISprite progressSlider;
	private TweenScale tweenScale;
	private bool isTweenStarted;

	private void Awake()
	{
		tweenScale = GetComponent<TweenScale>();
		tweenScale.enabled = false;
	}

	private void OnTweenFinished(UITweener tweener)
	{
		// When a forward run finishes, the tween is played in reverse. When the reverse run
		// finishes, the flag is cleared so the next StartTween can start again.
		if (isTweenStarted && tweener.direction == AnimationOrTween.Direction.Forward)
		{
			tweener.Play(false);
		}
		else
		{
			isTweenStarted = false;
		}
	}

	public void StartTween()
	{
		if (!isTweenStarted)
		{
			isTweenStarted = true;
			tweenScale.Play(true);
		}
	}
}
