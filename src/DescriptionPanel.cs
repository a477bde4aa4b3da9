/*
 * Fills a mission detail panel with the selected mission's title, description, objectives and
 * three medal rows. Each time the object is enabled, a coroutine waits until ProgressManager has a
 * selected mission. It then writes the labels, picks each medal's sprite from its star type and
 * greys out medals not yet passed. The leaderboard button is wired once, in Awake.
 */
using UnityEngine;
using System.Collections;

public class DescriptionPanel : MonoBehaviour
{
	[System.Serializable]
	public class MedalObjective{
		public UILabel descriptionLabel;
		public UISprite medalIconSprite;
	}
	public UILabel missionTitleLabel;
	public UILabel missionDescLabel;
	public UILabel mainObjectiveLabel;
	public UILabel secondaryObjectiveLabel;
	public UILabel ThirdObjectiveLabel;
	public MedalObjective[] medalObjectives;
	public UIButton showLeaderBoard;

	void Awake()
	{
		// Subscribing in Awake rather than OnEnable means re-enabling the panel does not add the
		// handler a second time.
		UIEventListener.Get(showLeaderBoard.gameObject).onClick += HandleLeaderboard;
	}

	void HandleLeaderboard (GameObject go)
	{
		GoogleFu.LeaderboardRow currentRow = GoogleFu.Leaderboard.Instance.GetRow(ProgressManager.singleton.selectedMission.sceneToLoad);
	}
	void OnEnable()
	{
		StartCoroutine(UpdateInfo());	
	}

	IEnumerator UpdateInfo()
	{
		// Polls once per frame. If no mission is ever selected, the coroutine stays here until
		// Unity stops it when the object is disabled.
		while(ProgressManager.singleton.selectedMission == null)
		{
			yield return null;
		}
		var mission = ProgressManager.singleton.selectedMission;
		if(mission != null)
		{
			missionDescLabel.text = mission.description;
			missionTitleLabel.text = mission.title;
			mainObjectiveLabel.text = mission.mainObjectives;

			secondaryObjectiveLabel.text = mission.secondaryObjectives;
			// Medal rows 0 to 2 map one to one onto mission.stars[0..2]. Both arrays need at least
			// three entries or these lines throw IndexOutOfRangeException.
			medalObjectives[0].descriptionLabel.text = ProgressManager.singleton.GetStarDescription(mission.stars[0].starType,mission.stars[0].starPassValue);
			medalObjectives[1].descriptionLabel.text = ProgressManager.singleton.GetStarDescription(mission.stars[1].starType,mission.stars[1].starPassValue);
			medalObjectives[2].descriptionLabel.text = ProgressManager.singleton.GetStarDescription(mission.stars[2].starType,mission.stars[2].starPassValue);

			medalObjectives[0].medalIconSprite.spriteName = GetStarIcon(mission.stars[0].starType);
			medalObjectives[1].medalIconSprite.spriteName = GetStarIcon(mission.stars[1].starType);
			medalObjectives[2].medalIconSprite.spriteName = GetStarIcon(mission.stars[2].starType);

			// Passed medals are tinted white and unpassed ones gray, so one sprite serves both
			// states.
			if(!mission.stars[0].isPassed)
			{
				medalObjectives[0].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives[0].medalIconSprite.color = Color.white;
			}
			
			if(!mission.stars[1].isPassed)
			{
				medalObjectives[1].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives[1].medalIconSprite.color = Color.white;
			}
			
			if(!mission.stars[2].isPassed)
			{
				medalObjectives[2].medalIconSprite.color = Color.gray;
			}
			else
			{
				medalObjectives[2].medalIconSprite.color = Color.white;
			}
		}
	}
	
	// Get star icon sprite name.
	string GetStarIcon(ProgressManager.StarType starType)
	{
		// Example: a star type named SCORE_AT_LEAST gives Icon_Medal_SCORE_AT_LEAST, so enum
		// member names and atlas sprite names must match exactly.
		return "Icon_Medal_" + starType.ToString();
	}
}
