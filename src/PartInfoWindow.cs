/*
 * A window with labels for a part's name, description, level and stats; OnShow only defers to the
 * base window.
 */
using UnityEngine;

public class PartInfoWindow : WindowBehaviour
{
	public UILabel partCurrentStatsValues;
	public UILabel partLevelHeader;
	public UILabel partLevelValues;
	public UILabel PartName;
	public UILabel partDesc;

	private void Update()
	{
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	private void Start()
	{
	}
}
