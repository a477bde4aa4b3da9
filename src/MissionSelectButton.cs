/*
 * Drives one mission button on the mission map from the progress data that ProgressManager holds
 * for its missionType and missionID. On enable, it reads that mission and sets the lock state, the
 * medal and planet sprites, and whether the ShowWindow and PlayTween components can react.
 * Pressing and releasing the button either reports missing medals, asks the manager to unlock the
 * mission, or selects it. Selecting first clears every enabled sibling under missionButtonRoot,
 * then starts a colour pulse on this button. The pulse runs in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionSelectButton : MonoBehaviour
{
	public UISprite background;
	public MapWindow mapWindow;
	public GameObject elementToShowIfNotEnoughMedals;
	public GameObject missionButtonRoot;
	public Color selectedColor;
	public UISprite[] stars;
	public GameObject lockImage;
	public UILabel requiredMedalsLabel;
	public GameObject requiredMedalsObj;
	public ProgressManager.MissionType missionType;
	private UIButton uiButton;
	private UISprite buttonImg;
	private UIButtonOffset buttonOffsetComp;
	private bool isSelected;
	private float m_fLerpPosition;
	private Color originalLerpColor;
	/// <summary>
	/// Seconds for one half of the pulse; Update advances the lerp by 1/timeToLerp per second.
	/// </summary>
	private float timeToLerp = 2f;
	/// <summary>
	/// Either +1 or -1; it flips each time the pulse reaches an end.
	/// </summary>
	private int lerpDirection = 1;
	private List<ProgressManager.MissionConfig.Mission> missionSet = new List<ProgressManager.MissionConfig.Mission>();
	/// <summary>
	/// Index into the mission set for missionType; it must be below that set's Count, since most
	/// methods index missionSet with it unchecked.
	/// </summary>
	public int missionID;

	private void Awake()
	{
		uiButton = GetComponent<UIButton>();
		// The pulsed sprite sits on the UIButton's tween target, not necessarily on this object,
		// and its colour at Awake is kept as the resting colour.
		buttonImg = uiButton.tweenTarget.GetComponent<UISprite>();
		originalLerpColor = buttonImg.color;
	}

	private void OnEnable()
	{
		// Without a ProgressManager the mission data is not read, and the cached missionSet stays
		// as it was.
		if (ProgressManager.singleton == null)
		{
			return;
		}
		missionSet = ProgressManager.singleton.SelectMissionSet(missionType);
		if (missionSet[missionID].isLocked)
		{
			// A locked mission must not open its window or play its tween, so both components are
			// switched off here and switched back on for unlocked missions.
			GetComponent<ShowWindow>().enabled = false;
			GetComponent<PlayTween>().enabled = false;
		}
		else if (!missionSet[missionID].isLocked)
		{
			GetComponent<ShowWindow>().enabled = true;
			GetComponent<PlayTween>().enabled = true;
		}
		CheckMedals();
		CheckIfPassedLevel();
	}

	/// <summary>
	/// Asks the manager to recompute this mission's status, such as unlocking it, then redraws the
	/// planet and lock visuals from the refreshed entry.
	/// </summary>
	public void UpdateMissions()
	{
		ProgressManager.singleton.UpdateMissionStatus(missionType, missionID);
		CheckIfPassedLevel();
	}

	/// <summary>
	/// Gives each medal sprite a gold or brown name by the matching star's isPassed. The stars
	/// array needs at least as many entries as the mission has stars.
	/// </summary>
	private void CheckMedals()
	{
		int starIndex = 0;
		foreach (ProgressManager.MissionStar star in missionSet[missionID].stars)
		{
			if (star.isPassed)
			{
				stars[starIndex].spriteName = "Medal_gold_active";
			}
			else
			{
				stars[starIndex].spriteName = "Medal_brown_active";
			}
			starIndex++;
		}
	}

	private void CheckIfPassedLevel()
	{
		if (background)
		{
			background.spriteName = ((!missionSet[missionID].isPassed) ? "Planet_Brown_active" : "Planet_Gold_active");
		}
		// When locked, the lock and the required-medal count are shown, with the label text set to
		// unlockStarCount. Otherwise all three are hidden.
		if (missionSet != null && missionID < missionSet.Count && missionSet[missionID].isLocked)
		{
			if (lockImage != null)
			{
				lockImage.SetActive(true);
			}
			if (requiredMedalsLabel != null)
			{
				requiredMedalsLabel.cachedGameObject.SetActive(true);
				requiredMedalsLabel.text = missionSet[missionID].unlockStarCount.ToString();
			}
			if (requiredMedalsObj)
			{
				requiredMedalsObj.SetActive(true);
			}
		}
		else
		{
			if (lockImage != null)
			{
				lockImage.SetActive(false);
			}
			if (requiredMedalsObj)
			{
				requiredMedalsObj.SetActive(false);
			}
			if (requiredMedalsLabel)
			{
				requiredMedalsLabel.cachedGameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (isSelected && uiButton != null)
		{
			// With timeToLerp 2, the position grows by about 0.5 per second, so 0 to 1 takes 2 s
			// and the way back another 2 s. Color.Lerp clamps t, so a step that overshoots 1 or
			// drops below 0 shows the end colour for that frame before the direction flips.
			float lerpSpeed = 1f / timeToLerp;
			m_fLerpPosition += Time.deltaTime * lerpSpeed * (float)lerpDirection;
			buttonImg.color = Color.Lerp(originalLerpColor, selectedColor, m_fLerpPosition);
			if (m_fLerpPosition >= 1f || m_fLerpPosition < 0f)
			{
				lerpDirection *= -1;
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			// On release there are three cases: locked with too few medals shows the warning
			// element, locked with enough medals unlocks through UpdateMissions, and unlocked
			// selects this button.
			if (missionSet[missionID].isLocked && missionSet[missionID].unlockStarCount > ProgressManager.singleton.GetCurrentStarCount())
			{
				elementToShowIfNotEnoughMedals.SetActive(true);
			}
			else if (missionSet[missionID].isLocked && missionSet[missionID].unlockStarCount <= ProgressManager.singleton.GetCurrentStarCount())
			{
				UpdateMissions();
			}
			else
			{
				ShowWindow showWindow = GetComponent<ShowWindow>();
				// If ShowWindow had been switched off, it is switched back on and its OnClick is
				// called by hand, so the window still opens on this release.
				if (showWindow != null && !showWindow.enabled)
				{
					showWindow.enabled = true;
					showWindow.OnClick();
				}
				if (missionButtonRoot != null)
				{
					MissionSelectButton[] componentsInChildren = missionButtonRoot.transform.GetComponentsInChildren<MissionSelectButton>();
					// Each enabled sibling is deselected, this button included, before
					// EnableSelection runs. That order leaves this button as the only pulsing one.
					foreach (MissionSelectButton missionSelectButton in componentsInChildren)
					{
						if (missionSelectButton.GetComponent<UIButton>().isEnabled)
						{
							missionSelectButton.DisableSelection();
						}
					}
				}
				EnableSelection();
			}
		}
		else
		{
			// On press-down, the components are switched again from the current lock state, and an
			// unlocked mission is reported to the manager as the selected one.
			if (missionSet[missionID].isLocked)
			{
				GetComponent<ShowWindow>().enabled = false;
				GetComponent<PlayTween>().enabled = false;
			}
			else if (!missionSet[missionID].isLocked)
			{
				GetComponent<ShowWindow>().enabled = true;
				GetComponent<PlayTween>().enabled = true;
				OnMissionClick();
			}
		}
	}

	private void OnMissionClick()
	{
		ProgressManager.singleton.SelectMission(missionType, missionID);
	}

	/// <summary>
	/// Restarts the pulse from the resting colour, moving toward selectedColor.
	/// </summary>
	public void EnableSelection()
	{
		lerpDirection = 1;
		m_fLerpPosition = 0f;
		isSelected = true;
	}

	/// <summary>
	/// Stops the pulse and puts the sprite back to the colour recorded in Awake.
	/// </summary>
	public void DisableSelection()
	{
		isSelected = false;
		if (buttonImg != null)
		{
			buttonImg.color = originalLerpColor;
		}
	}
}
