// Stands in for NGUI's UITweener: plays a 0..1 factor over `duration` seconds of real time (unaffected
// by Time.timeScale, so tweens run in a paused game), forward or in reverse, then switches itself off
// and calls onFinished. An enabled tween plays on in its current direction.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float factor;
	private bool forward = true;
	private float lastTime;

	public Direction direction
	{
		get { return forward ? Direction.Forward : Direction.Reverse; }
	}

	protected abstract void OnUpdate(float factor);

	void OnEnable()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float step = duration > 0f ? (now - lastTime) / duration : 1f;
		lastTime = now;
		factor += forward ? step : -step;
		bool done = forward ? factor >= 1f : factor <= 0f;
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished, this);
		}
	}

	// A tween that already sits at the end it is asked to reach plays again from the other end.
	public void Play(bool forward)
	{
		if (forward ? factor >= 1f : factor <= 0f)
		{
			factor = forward ? 0f : 1f;
		}
		this.forward = forward;
		enabled = true;
		OnUpdate(factor);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Toggle()
	{
		Play(!forward);
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Contains(del))
		{
			onFinished.Add(del);
		}
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		onFinished.Remove(del);
	}

	public void SetOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Clear();
		EventDelegate.Add(onFinished, callback);
	}
}
