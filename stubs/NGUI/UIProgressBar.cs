// Stands in for NGUI's UIProgressBar and UISlider: a 0..1 value that calls onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float current = 1f;

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v != current)
			{
				current = v;
				EventDelegate.Execute(onChange, this);
			}
		}
	}
}

public class UISlider : UIProgressBar
{
	// A drag along the slider moves the value by the dragged share of its widget's width.
	void OnDrag(Vector2 delta)
	{
		UIWidget widget = GetComponent<UIWidget>();
		value += delta.x / (widget != null ? widget.localSize.x : 100f);
	}
}
