/*
 * Runs the end-of-mission window. OnShow fills the state, title, number and type labels. On a win
 * it also adds the life and defendable bonuses, reports the score locally, checks stars, banks
 * money, saves and starts PlayMedalAnimations. That coroutine reports to the online board and
 * fills the local highscore list. It then shows earned medals and counts the score, bucks and IGC
 * labels up from zero. Start wires the restart, main menu and next mission buttons. The
 * leaderboard coroutines match score user IDs to profiles to fill rank rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MissionEndScreen : WindowBehaviour
{
	public UILabel missionStateLabel;

	/// <summary>
	/// Hidden from the inspector, so the text comes from these initializers.
	/// </summary>
	[HideInInspector]
	public string LifesDepletedText = " Apparently getting destroyed is a bad thing, somehow ?";
	[HideInInspector]
	public string defenceObjectsDepletedText = " All Defendables are destroyed ! ";

	public UILabel buckScoreLabel;

	public UILabel IGCScoreLabel;

	public UILabel scoreLabel;

	public UILabel topTenList;

	public MedalButton[] medals;

	public HighScoreWindow highScoreWindow;

	public HighScoreWindow friendHighScoreWindow;

	public HighScoreWindow localHighScoreWindow;

	public LocalHighscore localHighScoreBoard;

	public new BonusScoreWindow bonusScoreWindow;

	public GameObject noConnectionStatusWindow;

	public UILabel missionTypeTitle;

	public UILabel missionNumberTitle;

	public UILabel missionTitle;

	public UILabel myRankLabel;

	public UILabel myScoresLabel;

	private bool isCountingScores;

	private float timeToCount = 10.0f;

	/// <summary>
	/// Holds the medal buttons whose stars were passed, in star order; it is cleared and rebuilt on
	/// each PlayMedalAnimations run.
	/// </summary>
	private System.Collections.Generic.List<MedalButton> animationQueue = new System.Collections.Generic.List<MedalButton>();

	private ulong countedIGC;

	private bool isMissionFailed;

	private ILeaderboard globalLeaderBoard;

	private ILeaderboard friendsLeaderBoard;

	private ILeaderboard myLeaderBoard;

	private System.Collections.Generic.Dictionary<string, ScoreInfo> topList = new System.Collections.Generic.Dictionary<string, ScoreInfo>();

	private ulong bucks;

	public class ScoreInfo
	{
		public string value;
		public int rank;
		public string id;
	}

	public override void OnShow()
	{
		base.OnShow();

		if (missionStateLabel != null)
		{
			// Lost lives are checked first, so that text wins even if all defendables are also
			// gone. If neither case holds, the label keeps its existing text.
			if (SessionManager.Instance.PlayerShip.GetStats().CurrentLifes <= 0)
			{
				missionStateLabel.text = LifesDepletedText;
			}
			else if (WaveManager.Instance.winLoseConfig.loseByLosingDefendableObjects && WaveManager.Instance.winLoseConfig.objectToDefend.Count == 0)
			{
				missionStateLabel.text = defenceObjectsDepletedText;
			}
		}

		if (missionTitle != null
			&& ProgressManager.singleton != null
			&& ProgressManager.singleton.selectedMission != null)
		{
			missionTitle.text = ProgressManager.singleton.selectedMission.title;
		}

		if (ProgressManager.singleton != null
			&& ProgressManager.singleton.selectedMission != null)
		{
			// Both mission types get the same text: "#" in the localized ID_MISSION is replaced
			// with id + 1, so mission id 0 shows as 1.
			if (ProgressManager.singleton.selectedMission.missionType == ProgressManager.MissionType.CAMPAIGN)
			{
				missionNumberTitle.text = Localization.Get("ID_MISSION").Replace("#", (ProgressManager.singleton.selectedMission.id + 1).ToString());
			}
			else
			{
				missionNumberTitle.text = Localization.Get("ID_MISSION").Replace("#", (ProgressManager.singleton.selectedMission.id + 1).ToString());
			}

			if (missionTypeTitle != null)
			{
				if (ProgressManager.singleton.selectedMission.missionType == ProgressManager.MissionType.BONUS)
				{
					missionTypeTitle.text = Localization.Get("ID_BONUS");
				}
				else if (ProgressManager.singleton.selectedMission.missionType == ProgressManager.MissionType.CAMPAIGN)
				{
					missionTypeTitle.text = Localization.Get("ID_CAMPAIGN");
				}
			}
		}

		// Everything below needs a session; without one, only the labels above are set.
		if (SessionManager.Instance == null)
		{
			return;
		}

		if (SessionManager.Instance.SessionEndState == SessionManager.GameState.GameEnd_Win)
		{
			// The labels start at "0" because PlayMedalAnimations later counts them up from zero.
			scoreLabel.text = "0";
			IGCScoreLabel.text = "0";
			buckScoreLabel.text = "0";

			// The life bonus is lifeBonusScore times the remaining lives, clamped at zero; for
			// example, a bonus of 500 with 3 lives left adds 1500.
			SessionManager.Instance.AddScoreNoMultipliers((ulong)(Rules.Instance.lifeBonusScore
					* Mathf.Max(0, SessionManager.Instance.PlayerShip.GetStats().CurrentLifes)));

			if (WaveManager.Instance.winLoseConfig.objectToDefend.Count > 0)
			{
				System.Collections.Generic.List<DestroyableObject> defendables = WaveManager.Instance.winLoseConfig.objectToDefend;
				// Each defendable still in the list adds its own bonus, so the total grows with
				// the number of survivors.
				for (int i = 0; i < defendables.Count; ++i)
				{
					// Each defendable adds defendableBonusScore scaled by the shield it has left.
					SessionManager.Instance.AddScoreNoMultipliers((ulong)(Rules.Instance.defendableBonusScore * (defendables[i].GetStats().shield / defendables[i].GetStats().GetMaxShieldValue())));
				}
			}

			// The order matters: the bonuses are added first, so the local report, star check and
			// SaveMoney's IGC conversion all see the final score. Progress is saved after the
			// money is banked.
			localHighScoreBoard.ReportScore((int)SessionManager.Instance.GetCurrentScore());

			SessionManager.Instance.CheckStars();

			SaveMoney();

			ProgressManager.singleton.Save();

			StartCoroutine(PlayMedalAnimations());

			// string.Compare returning 0 means an exact match on the loaded scene name. The
			// achievement is reported at 100 only if the user is authenticated.
			if (string.Compare(Application.loadedLevelName, "mission_1") == 0)
			{
				if (GameCenter.Instance.IsUserAuthenticated())
				{
					GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Firstblood), 100);

				}
			}
			else if (string.Compare(Application.loadedLevelName, "mission_5") == 0)
			{
				// Stores the flag as 1 in PlayerPrefs, so it persists across sessions.
				PlayerPrefs.SetInt("IsMission5Passed", 1);
			}
		}
	}

	private void FetchMissionTopScores(string leaderBoardID)
	{
	}
	
	public void ShowFriendsList()
	{
		// Shows the local user's rank from the friends board; if the board or its local score is
		// missing, the label is left unchanged.
		if (myRankLabel != null && friendsLeaderBoard != null && friendsLeaderBoard.localUserScore != null)
		{
			myRankLabel.text = friendsLeaderBoard.localUserScore.rank.ToString();
		}
	}

	public void ShowGlobalList()
	{
		if (myRankLabel != null && globalLeaderBoard != null && globalLeaderBoard.localUserScore != null)
		{
			myRankLabel.text = globalLeaderBoard.localUserScore.rank.ToString();
		}
	}

	/// <summary>
	/// This is the callback for a friends board load; on failure nothing is shown.
	/// </summary>
	private void ShowFriendsLeaderBoard(bool success)
	{
		if (success)
		{
			StartCoroutine(WaitForFriendsLeaderboardNames());
		}
	}

	/// <summary>
	/// This is the callback for a global board load; on failure nothing is shown.
	/// </summary>
	private void ShowLeaderboard(bool success)
	{
		if (success)
		{
			StartCoroutine(WaitForLeaderboardNames());
		}
	}

	private IEnumerator WaitForFriendsLeaderboardNames()
	{		
		// Starts the friends fetch and polls IsFetchingFriends once per frame until it ends.
		GameCenter.Instance.LoadFriends();

		while(GameCenter.Instance.IsFetchingFriends)
		{
			yield return null;
		}				

		// For each score, the friends are scanned for a matching user ID. A match writes the local
		// user's row and then the friend's row. The yield in the inner loop costs a frame per
		// pair, so 10 scores and 20 friends take 200 frames. The break only leaves the inner loop.
		if( Social.Active.localUser.friends.Length > 0 )
		{
			foreach (var score in friendsLeaderBoard.scores)
			{
				foreach (IUserProfile userInfo in Social.Active.localUser.friends)
				{

					if (score.userID == userInfo.id)
					{
						if (friendHighScoreWindow == null)
						{
							break;
						}
						UnityEngine.Debug.LogError("Set Highscore: " + userInfo.userName );
						friendHighScoreWindow.SetRanginkInfo(friendsLeaderBoard.localUserScore.rank, Social.Active.localUser.image, Social.Active.localUser.userName, friendsLeaderBoard.localUserScore.value.ToString());
						friendHighScoreWindow.SetRanginkInfo(score.rank, userInfo.image, userInfo.userName, score.value.ToString());
					}
					yield return null;
				}
			}
		}
	}
	 
	 
	private IEnumerator WaitForLeaderboardNames()
	{
		// Collects every user ID on the global board so their profiles can be requested in one
		// call. The loop below then waits until that fetch ends.
		System.Collections.Generic.List<string> userIdList = new System.Collections.Generic.List<string>();
		 
		UnityEngine.Debug.LogError("WaitFor: " + globalLeaderBoard.scores.Length);

		foreach (var score in globalLeaderBoard.scores)
		{
			UnityEngine.Debug.LogError(" Score: USer " + score.userID );
			userIdList.Add(score.userID);
		} 
		GameCenter.Instance.GetUserInfo(userIdList.ToArray());
		
		while(GameCenter.Instance.IsFetchingPlayers)
		{
			yield return null;
		} 

		// Scores are matched to fetched profiles by dictionary key, with one frame per score and
		// profile pair.
		foreach (var score in globalLeaderBoard.scores)
		{
			foreach (var userInfo in GameCenter.Instance.gameCenterUsers)
			{	
				if (score.userID == userInfo.Key)
				{
					if (highScoreWindow == null)
					{
						break;
					}
					UnityEngine.Debug.LogError("Set Highscore: " + userInfo.Value.name );
					highScoreWindow.SetRanginkInfo( score.rank, userInfo.Value.profileImage, userInfo.Value.name, score.formattedValue);
				}
				yield return null;
			}			
		}

		// After the global rows are filled, it shows the player's own score. It then loads the
		// friends board, which leads through ShowFriendsLeaderBoard to
		// WaitForFriendsLeaderboardNames.
		myScoresLabel.text = globalLeaderBoard.localUserScore.value.ToString();

		if (friendsLeaderBoard != null)
		{
			friendsLeaderBoard.LoadScores((bool friendResult) =>
			{
				ShowFriendsLeaderBoard(friendResult);
			});
		}
	} 

	private IEnumerator PlayMedalAnimations()
	{
		// Waits 1.5 seconds before the bonus window starts.
		yield return new WaitForSeconds(1.5f);

		bonusScoreWindow.StartAnimation();

		string LeaderboardID = string.Empty;
		// The leaderboard row is looked up by the loaded scene's name, and its Google Play ID
		// receives the score as a long.
		var row = GoogleFu.Leaderboard.Instance.GetRow(Application.loadedLevelName);
		LeaderboardID = string.Empty;
		LeaderboardID = row._GOOGLEPLAY;
		GameCenter.Instance.ReportScoreToBoard(LeaderboardID, (long)SessionManager.Instance.GetCurrentScore());
		// The sequence holds here until the bonus window reports it was canceled.
		while (!bonusScoreWindow.IsCanceled())
		{
			yield return null;
		}

		if (localHighScoreBoard != null)
		{
			// Waits for the local report made in OnShow to finish. It then writes one row per
			// stored score, with the array index as the rank and one frame per row.
			while (localHighScoreBoard.IsReportingScore())
			{
				yield return null;
			}

			int[] scores = localHighScoreBoard.GetScoreBoard();

			for (int i = 0; i < scores.Length; ++i)
			{
				localHighScoreWindow.SetRanginkInfo(i, null, string.Empty, scores[i].ToString());
				yield return null;
			}
		}
		
		animationQueue.Clear();
		int medalIndex = 0;
		// Medal slots are filled in star order. The loop stops when the stars outnumber the slots
		// or at the first null slot. Each icon starts grey with a sprite named after its star
		// type. Passed stars are queued and sent as an analytics event; the rest stay grey.
		if (medals.Length > 0)
		{
			foreach (ProgressManager.MissionStar medal in ProgressManager.singleton.selectedMission.stars)
			{
				if (medals == null || (medals.Length - 1) < medalIndex)
				{
					break;
				}

				if (medals[medalIndex] == null)
				{
					break;
				}

				medals[medalIndex].medalIcon.color = Color.gray;
				medals[medalIndex].medalIcon.spriteName = "Icon_Medal_" + medal.starType.ToString();
				if (medal.isPassed && medals[medalIndex] != null)
				{
					animationQueue.Add(medals[medalIndex]);
					GA.API.Design.NewEvent("Complete:Medal(" + medal.starType.ToString() + ")");
				}
				else if (!medal.isPassed)
				{
					medals[medalIndex].medalIcon.color = Color.gray;
				}
				else
				{
					medals[medalIndex].medalIcon.color = Color.white;
				}
				medals[medalIndex].missionStar = medal;
				medalIndex++;
			}
		}

		// Earned medals are animated only if this object has an Animation. After
		// "Mission_Accomplished" ends, each queued medal turns white, activates and plays
		// "MedalGained". The next one waits for that clip's length.
		if (animation != null)
		{
			while (animation.IsPlaying("Mission_Accomplished"))
			{
				yield return null;
			}

			for (int i = 0; i < animationQueue.Count; ++i)
			{
				animationQueue[i].medalIcon.color = Color.white;
				animationQueue[i].gameObject.SetActive(true);
				animationQueue[i].medalAnimation.Play("MedalGained");
				float waitForNext = animationQueue[i].medalAnimation["MedalGained"].length;
				yield return new WaitForSeconds(waitForNext);
			}
		}
		
		// Each step adds deltaTime / 3 to lerp, so the score counts up over about 3 seconds. At
		// lerp 0.5, a score of 3000 shows 1500.
		float lerp = 0.0f;
		int currentInt = 0;
		Sound countSound = SoundManager.singleton.Play("ScoreCount");
		while (lerp < 1.0f)
		{
			lerp += Time.deltaTime / 3.0f;
			scoreLabel.text = ((int) (MathS.Lerp(currentInt, (int)SessionManager.Instance.GetCurrentScore(), lerp))).ToString();
			yield return null;
		}
		// Stopping and replaying the sound restarts it for the next counter.
		countSound.Stop();
		countSound.Play();
		
		currentInt = 0;
		lerp = 0.0f;
		while (lerp < 1.0f)
		{
			lerp += Time.deltaTime / 3.0f;
			buckScoreLabel.text = ((int) (MathS.Lerp(currentInt, (int)SessionManager.Instance.GetCurrentBucks(), lerp))).ToString();				
			yield return null;
		}
		countSound.Stop();
		countSound.Play();
		
		currentInt = 0;
		lerp = 0.0f;
		while (lerp < 1.0f)
		{
			// Dividing by 0.5 makes the IGC counter finish in about half a second, faster than the
			// other two.
			lerp += Time.deltaTime / 0.5f;
			IGCScoreLabel.text = ((int) (MathS.Lerp(currentInt, Rules.Instance.ConvertScoreToIGC(SessionManager.Instance.GetCurrentScore()), lerp))).ToString();
			yield return null;
		}
		countSound.Stop();
	}

	/// <summary>
	/// Buttons are found by name, and any that are missing are skipped.
	/// </summary>
	private void Start()
	{
		UIBehaviour mainMenuButton = FindElement("MainMenu_btn");
		UIBehaviour restartLevelButton = FindElement("RestartButton");
		UIBehaviour nextMissionButton = FindElement("NextMission_btn");

		if (restartLevelButton)
		{
			restartLevelButton.OnClickEvent += RestartLevel;
		}

		if (mainMenuButton)
		{
			mainMenuButton.OnClickEvent += ToMainMenu;
		}

		if (nextMissionButton)
		{
			nextMissionButton.OnClickEvent += NextLevel;
		}
	}

	/// <summary>
	/// Health, lives and shield are reset before this class's StartGameLoading reloads the current
	/// scene.
	/// </summary>
	private void RestartLevel(UIBehaviour element)
	{
		SessionManager.Instance.PlayerShip.GetStats().ResetHealth();
		SessionManager.Instance.PlayerShip.GetStats().ResetLifes();
		SessionManager.Instance.PlayerShip.GetStats().ResetShield();

		StartCoroutine(StartGameLoading());
	}
	
	/// <summary>
	/// Banks IGC converted from score plus space bucks, only on a win; OnShow alone calls it, once.
	/// </summary>
	protected void SaveMoney()
	{
		if (SessionManager.Instance == null)
		{
			return;
		}

		if (SessionManager.Instance.SessionEndState == SessionManager.GameState.GameEnd_Win)
		{
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.IGC, (ulong)Rules.Instance.ConvertScoreToIGC(SessionManager.Instance.GetCurrentScore()));
			ProgressManager.singleton.AddToBank(ShopManager.CurrencyID.SPACE_BUCK, SessionManager.Instance.GetCurrentBucks());
		}
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Resets the ship and hides this window and the HUD. It asks for HangarMenu and saves progress
	/// and the ship before loading the Menu scene. The load is asynchronous with a Pro license, but
	/// the operation is not awaited.
	/// </summary>
	private void ToMainMenu(UIBehaviour element)
	{
		SessionManager.Instance.PlayerShip.ResetShip();
		Show(false);

		NGUIManager.singleton.ShowWindow("HUD", false);
		NGUIManager.singleton.RequestShowWindow("HangarMenu", true);
		ProgressManager.singleton.Save();
		SessionManager.Instance.PlayerShip.Save();

		if (Application.HasProLicense())
		{
			Application.LoadLevelAsync("Menu");
		}
		else
		{
			Application.LoadLevel("Menu");
		}
	}

	/// <summary>
	/// Reloads the current scene by its index, Application.loadedLevel. It saves progress and the
	/// ship only after the load, and runs on this component.
	/// </summary>
	private IEnumerator StartGameLoading()
	{
		SoundManager.singleton.StopMusic();
		SoundManager.singleton.Play("MissionIntro");
		LoadingScreen loadingScreen = (LoadingScreen)NGUIManager.singleton.ShowWindow("LoadingScreen", true);

		if (loadingScreen)
		{
			loadingScreen.LevelLoaded(false);
			TweenPosition loadingTween = loadingScreen.GetComponent<TweenPosition>();
			loadingTween.Play(true);
		}

		yield return new WaitForSeconds(1.0f);

		if (Application.HasProLicense())
		{
			AsyncOperation asyncOP = Application.LoadLevelAsync(Application.loadedLevel);
			while (!asyncOP.isDone)
			{
				yield return null;
			}

		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}

		ProgressManager.singleton.Save();
		SessionManager.Instance.PlayerShip.Save();
		loadingScreen.LevelLoaded(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Works like ToMainMenu but also shows MapPanel and saves nothing before loading Menu.
	/// </summary>
	private void NextLevel(UIBehaviour element)
	{
		SessionManager.Instance.PlayerShip.ResetShip();
		Show(false);

		NGUIManager.singleton.ShowWindow("HUD", false);
		NGUIManager.singleton.ShowWindow("MapPanel", true);
		NGUIManager.singleton.RequestShowWindow("HangarMenu", true);
	
		if (Application.HasProLicense())
		{
			Application.LoadLevelAsync("Menu");
		}
		else
		{
			Application.LoadLevel("Menu");
		}
	}

	/// <summary>
	/// Has the GameObject handler signature and loads Menu with a blocking call.
	/// </summary>
	private void LoadMenu(GameObject go)
	{
		Application.LoadLevel("Menu");
	}
}
