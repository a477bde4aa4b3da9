// The boot UIRoot's mission end windows: MissionEndScreen (titles, score, bucks and IGC counters, the medals,
// the life and defence bonus window, the local top ten) and MissionFailScreen (the reason), each with main
// menu, restart and next mission.
using UnityEngine;

namespace Host.Scenes
{
	public static partial class BootScene
	{
		static void AddMissionEndWindows(Transform uiRoot)
		{
			MissionEndScreen end = EndWindow(uiRoot, "MissionEndScreen");
			Transform t = end.transform;
			// The medals animate once "Mission_Accomplished" has played; nothing plays it here.
			end.gameObject.AddComponent<Animation>().SetClipLength("Mission_Accomplished", 2f);
			end.scoreLabel = Ui.Label(t, "ScoreTotal", "0");
			end.buckScoreLabel = Ui.Label(t, "BucksEarned", "0");
			end.IGCScoreLabel = Ui.Label(t, "IGCEarned", "0");

			GameObject medals = Ui.Child(t, "MedalButtons");
			end.medals = new MedalButton[3];
			for (int i = 0; i < end.medals.Length; i++)
			{
				MedalButton medal = Ui.Add<MedalButton>(medals.transform, "Medal" + (i + 1));
				medal.medalIcon = Ui.Sprite(medal.transform, "MedalIcon", "Icon_Medal");
				medal.medalAnimation = medal.gameObject.AddComponent<Animation>();
				medal.medalAnimation.SetClipLength("MedalGained", 0.5f);
				end.medals[i] = medal;
			}

			// The bonus window slides in, holds three seconds (a tap cuts it short) and slides back.
			GameObject bonus = Ui.Child(t, "BonusScoreWindow");
			bonus.AddComponent<BoxCollider>();
			TweenPosition slide = bonus.AddComponent<TweenPosition>();
			slide.from = new Vector3(0f, -640f, 0f);
			slide.duration = 0.5f;
			end.bonusScoreWindow = bonus.AddComponent<BonusScoreWindow>();
			slide.onFinished.Add(new EventDelegate(end.bonusScoreWindow, "ChangeDirection"));
			end.bonusScoreWindow.lifeBonus = BonusRow(bonus.transform, "LifeBonus");
			end.bonusScoreWindow.firstDefenceObject = BonusRow(bonus.transform, "DefenceBonus1");
			end.bonusScoreWindow.secondDefenceObject = BonusRow(bonus.transform, "DefenceBonus2");
			end.bonusScoreWindow.defenceBonus = new BonusScoreWindow.BonusObject[] { end.bonusScoreWindow.firstDefenceObject, end.bonusScoreWindow.secondDefenceObject };

			// The local top ten of the mission, kept by LocalHighscore.
			HighScoreWindow highScores = Ui.Add<HighScoreWindow>(t, "HighScoreWindow");
			end.localHighScoreWindow = highScores;
			end.localHighScoreBoard = highScores.localHighScore = highScores.gameObject.AddComponent<LocalHighscore>();
			highScores.rankingInfos = new HighScoreWindow.RankingInfo[highScores.localHighScore.listSize];
			for (int i = 0; i < highScores.rankingInfos.Length; i++)
			{
				GameObject rank = Ui.Child(highScores.transform, "Rank" + (i + 1));
				highScores.rankingInfos[i] = new HighScoreWindow.RankingInfo();
				highScores.rankingInfos[i].nameLabel = Ui.Label(rank.transform, "RankName");
				highScores.rankingInfos[i].scoreLabel = Ui.Label(rank.transform, "RankScore");
			}

			MissionEndScreen fail = EndWindow(uiRoot, "MissionFailScreen");
			fail.missionStateLabel = Ui.Label(fail.transform, "MissionState");
		}

		// A window of the end screen class with the mission's titles and the three ways out.
		static MissionEndScreen EndWindow(Transform uiRoot, string name)
		{
			MissionEndScreen window = Ui.Window<MissionEndScreen>(uiRoot, name);
			Transform t = window.transform;
			window.missionTypeTitle = Ui.Label(t, "MissionType");
			window.missionNumberTitle = Ui.Label(t, "MissionNumber");
			window.missionTitle = Ui.Label(t, "MissionName");
			Ui.Button(t, "MainMenu_btn", "ID_MAIN_MENU").gameObject.AddComponent<UIBehaviour>();
			Ui.Button(t, "RestartButton", "ID_RESTART").gameObject.AddComponent<UIBehaviour>();
			Ui.Button(t, "NextMission_btn", "ID_NEXT_MISSION").gameObject.AddComponent<UIBehaviour>();
			return window;
		}

		static BonusScoreWindow.BonusObject BonusRow(Transform parent, string name)
		{
			BonusScoreWindow.BonusObject row = new BonusScoreWindow.BonusObject();
			row.bonusObject = Ui.Child(parent, name);
			row.titleLabel = Ui.Label(row.bonusObject.transform, "Title");
			row.valueLabel = Ui.Label(row.bonusObject.transform, "Value");
			row.totalValueLabel = Ui.Label(row.bonusObject.transform, "Total");
			return row;
		}
	}
}
