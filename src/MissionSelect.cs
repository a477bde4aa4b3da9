/*
 * Runs a mission-select window. Start wires the start and close buttons. StartMission acts only
 * when selectedMission holds a scene name: it loads that scene, swaps HangarMenu for the HUD and
 * hides the description window. Closing or disabling the window also hides the description window.
 */
using System;
using UnityEngine;

public class MissionSelect : WindowBehaviour
{
	public WindowBehaviour missionDescriptionWindow;
	public UILabel missionDescription;
	public UILabel missionTitleLabel;
	public UILabel missionObjectivesLabel;
	public UIBehaviour startMissionButton;
	public UIBehaviour closeDescriptionWindow_btn;

	/// <summary>
	/// Holds a scene name; the empty string means no mission is selected, and StartMission then
	/// does nothing.
	/// </summary>
	string selectedMission = string.Empty;

	public override void OnShow()
	{
	}

	void Start()
	{
		if ( startMissionButton != null )
		{
			startMissionButton.OnClickEvent += StartMission;
		}

		if (closeDescriptionWindow_btn)
		{
			closeDescriptionWindow_btn.OnClickEvent += CloseDescriptionWindow;
		}
	}

	void SelectMission(UIBehaviour element)
	{

	}

	void StartMission(UIBehaviour element)
	{
		// CompareTo returns nonzero for any name that is not empty.
		if (selectedMission.CompareTo(string.Empty) != 0)
		{
			// LoadLevel completes at the end of the frame, so the window changes below still run
			// in this frame.
			Application.LoadLevel(selectedMission);

			NGUIManager.singleton.ShowWindow("HangarMenu", false);
			NGUIManager.singleton.ShowWindow("HUD", true);

			if (missionDescriptionWindow.gameObject.activeSelf)
			{
				NGUITools.SetActive(missionDescriptionWindow.gameObject, false);
			}
		}
	}

	void OnDisable()
	{
		if (missionDescription != null)
		{
			missionDescriptionWindow.Show(false);
		}
	}

	public void CloseDescriptionWindow(UIBehaviour element)
	{
		// Deactivates the description window only if it is currently active.
		if (missionDescriptionWindow.gameObject.activeSelf)
		{
			NGUITools.SetActive(missionDescriptionWindow.gameObject, false);
		}
	}
}
