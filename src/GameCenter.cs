/*
 * Wraps Unity's Social API in a lazily created singleton. It authenticates the local user, caches
 * their achievements, reports scores and achievement progress, and loads user profiles. Nearly
 * every call first checks IsUserAuthenticated and otherwise does nothing, so Initialize must
 * succeed before reporting has any effect. LoadAchievements refills the achievements cache after
 * authentication, after each successful progress report and after a reset, and completion checks
 * read that cache. The busy flags for players, friends and scores are raised before an
 * asynchronous request and cleared in its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenter {
	
	public class UserInfo {
		public Texture2D profileImage;
		public string name;
		public bool isFriend;
	}
	
	public delegate void UserAuthenticated();
	public event UserAuthenticated OnUserAuthenticated;
	
	/// <summary>
	/// This is a PlayerPrefs key. Instance stores 0 when the key is missing, and a successful
	/// Initialize stores 1.
	/// </summary>
	public const string PlayServiceUsed = "PlayServiceIsUsed";
	private bool isFetchingPlayers;
	private bool isReportingScores;
	private bool isFetchingFriends;
	
	/// <summary>
	/// Profiles keyed by user id and filled by OnUserLoaded; a repeated id updates the existing
	/// entry instead of adding one.
	/// </summary>
	public Dictionary<string, UserInfo> gameCenterUsers = new Dictionary<string, UserInfo>();
	
	private static GameCenter instance;
	/// <summary>
	/// Holds the last achievement load. It is null before any load, after a load that returned
	/// none, and after a successful reset.
	/// </summary>
	private IAchievement[] achievements;
	/// <summary>
	/// Created on first access, which also seeds the PlayServiceUsed preference.
	/// </summary>
	public static GameCenter Instance {
		get {
			if (instance == null) {
				instance = new GameCenter();
				if (!PlayerPrefs.HasKey(PlayServiceUsed)) {
					PlayerPrefs.SetInt(PlayServiceUsed, 0);
				}
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Returns the _GOOGLEPLAY column of the given GoogleFu AchievementID row.
	/// </summary>
	public static string Achievement(GoogleFu.AchievementID.rowIds id) {
		GoogleFu.AchievementIDRow row = GoogleFu.AchievementID.Instance.GetRow(id);
		return row._GOOGLEPLAY;
	}
	
	/// <summary>
	/// True whenever a social platform is active, whether or not anyone is signed in.
	/// </summary>
	public bool HasConnection {
		get {
            return (Social.Active != null) ? true : false;
        }
	}
	
	/// <summary>
	/// Does nothing when already authenticated. On success the callback refreshes achievements,
	/// raises OnUserAuthenticated, then records 1 in PlayServiceUsed; a failure is only logged.
	/// </summary>
	public void Initialize() {
		if (!IsUserAuthenticated()) {
			Debug.Log("Initialize() Trying to Authenticate User");
			if (Social.Active.localUser != null) {
				Social.Active.localUser.Authenticate(result => {
					if (result) {
						Debug.Log("Authenticated, checking achievements");
						LoadAchievements();
						
						if (OnUserAuthenticated != null)
							OnUserAuthenticated();
						
						PlayerPrefs.SetInt(PlayServiceUsed, 1);
					} else {
						Debug.Log("Failed to authenticate");
					}
				});
			}
		}
	}
	
	public bool IsUserAuthenticated() {
		if (Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated)
            return true;
        return false;
	}
	
	public void ShowAchievementUI() {
		if (IsUserAuthenticated()) {
			Social.Active.ShowAchievementsUI();
		} 	
	}
	
	public void ShowLeaderboardUI() {
		if (IsUserAuthenticated()) {
			Social.Active.ShowLeaderboardUI();	
		}
	}
	
	/// <summary>
	/// Posts to Configuration.LeaderBoardID and ignores the result. Unlike ReportScoreToBoard, it
	/// leaves isReportingScores alone.
	/// </summary>
	public void ReportScore(long score) {
		if (!IsUserAuthenticated())
			return;
		
		Social.Active.ReportScore(score, Configuration.LeaderBoardID, result => {});
	}
	
	/// <summary>
	/// Allows one load at a time: a call made while one is pending returns without queuing.
	/// OnUserLoaded clears the flag. There is no authentication check here.
	/// </summary>
	public void GetUserInfo(string[] userIDs) {
		if (IsFetchingPlayers)
			return;
		
		isFetchingPlayers = true;
		
		Social.Active.LoadUsers(userIDs, OnUserLoaded);	
	}
	
	/// <summary>
	/// Skips when no platform is active, when a load is pending, or when the user is not signed in.
	/// </summary>
	public void LoadFriends() {
		if (Social.Active == null || IsFetchingFriends)
			return;
		
		if (IsUserAuthenticated()) {
			isFetchingFriends = true;
			Social.Active.LoadFriends(Social.Active.localUser, OnFriendsLoaded);
		}
	}
	
	/// <summary>
	/// Clears the flag whether or not loading succeeded; no friend data is copied into
	/// gameCenterUsers.
	/// </summary>
	void OnFriendsLoaded(bool loaded) {
		isFetchingFriends = false;
	}
	
	public bool IsFetchingFriends {
		get { 
			return isFetchingFriends;
		}
	}
	
	public bool IsFetchingPlayers {
		get { 
			return isFetchingPlayers;
		}
	}
	
	void OnUserLoaded (IUserProfile[] userProfiles) {
		foreach(IUserProfile profile in userProfiles) {
			if (gameCenterUsers.ContainsKey(profile.id)) {	
				gameCenterUsers[profile.id].isFriend = profile.isFriend;
				gameCenterUsers[profile.id].name = profile.userName;
				gameCenterUsers[profile.id].profileImage = profile.image;
				
			} else {
				UserInfo info = new UserInfo();
				info.name = profile.userName;
				info.isFriend = profile.isFriend;
				info.profileImage = profile.image;
				
				gameCenterUsers.Add(profile.id, info);
			}
		}
		
		 isFetchingPlayers = false;
	}
	
	
	public bool IsReportingScore {
		get {
			return isReportingScores;
		}
	}
	
	/// <summary>
	/// Raises the flag before the request and drops it in the callback regardless of the result.
	/// </summary>
	public void ReportScoreToBoard(string leaderBoardID, long score) {
		if (!IsUserAuthenticated())
			return;
		
		isReportingScores = true;
		Social.Active.ReportScore(score, leaderBoardID, result => {
			isReportingScores = false;
		});
	}
	
	/// <summary>
	/// Adds to the cached percentage: a cached 40 plus 25 reports 65. With no cached entry,
	/// percentageToAdd is reported as the absolute value. Returns false only when not signed in.
	/// </summary>
	public bool AddAchievementProgress(string achievementID, float percentageToAdd) {
		if (!IsUserAuthenticated())	return false;
		
		IAchievement achievement = GetAchievement(achievementID);
		if (achievement != null) {
			return ReportAchievementProgress(achievementID, (float)achievement.percentCompleted + percentageToAdd);
		}
		
		return ReportAchievementProgress(achievementID, percentageToAdd);
	}
	
	/// <summary>
	/// Returns true whenever signed in, even if the achievement is already complete and nothing is
	/// sent. Completion comes from the cache, so an uncached achievement counts as incomplete.
	/// </summary>
	public bool ReportAchievementProgress(string achievementID, float progressCompleted) {
		if (IsUserAuthenticated()) {
			if ( !IsAchievementComplete(achievementID)) {
				
				// The service answers later, in the callback; true says the progress was sent.
				Social.Active.ReportProgress(achievementID, progressCompleted, result => {
					if (result) {
						LoadAchievements();
					}
					else {
						Debug.Log("Failed to report progress");
					}
				});
				return true;
			}
			return true;
		} else {
			Debug.Log("ERROR: GameCenter user not authenticated");
		}
		
		return false;
	}
	
	/// <summary>
	/// Reads completion from the passed achievement instead of the cache; a null achievement
	/// throws.
	/// </summary>
	public bool ReportAchievementProgress(IAchievement achievement, float progressCompleted) {
		if (IsUserAuthenticated()) {
			if ( achievement.completed == false) {
				// The service answers later, in the callback; true says the progress was sent.
				Social.Active.ReportProgress(achievement.id, progressCompleted, result => {
					if (result) {
						LoadAchievements();
					}
					else {
						Debug.Log("Failed to report progress");
					}
				});
				return true;
			}
			return true;
		} else {
			Debug.Log("ERROR: GameCenter user not authenticated");
		}
		
		return false;
	}
	
	/// <summary>
	/// Resets through GameCenterPlatform without an authentication check. ResetAchievementsHandler
	/// clears and reloads the cache on success.
	/// </summary>
	public void ResetAchievements() {
		GameCenterPlatform.ResetAllAchievements(ResetAchievementsHandler);
	}
	
	private void LoadAchievements() {
		if (IsUserAuthenticated()) {
			Social.Active.LoadAchievements(ProcessLoadedAchievements);
		}
	}
	
	private void ProcessAuthentication(bool success) {
		if (success) {
			Debug.Log("Authenticated, checking achievements");
			LoadAchievements();
		} else {
			Debug.Log("Failed to authenticate");
		}
	}
	
	/// <summary>
	/// An empty result leaves the cache null, so GetAchievement then returns null and
	/// IsAchievementComplete returns false.
	/// </summary>
	private void ProcessLoadedAchievements (IAchievement[] achievements) {
		if (this.achievements != null) {
			this.achievements = null;
		}
		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		} else {
			Debug.Log ("Got " + achievements.Length + " achievements");
			this.achievements = achievements;
		}
	}
	
	private bool IsAchievementComplete(string achievementID) {
		if (achievements != null) {
			foreach(IAchievement achievement in achievements) {
				if (achievement.id == achievementID) {
					if (achievement.completed)
						return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns null when signed out, when nothing is cached, or when no cached achievement has that
	/// id.
	/// </summary>
	public IAchievement GetAchievement(string achievementID) {
		if (IsUserAuthenticated()) {
			if (achievements != null) {
				foreach(IAchievement achievement in achievements) {
					if (achievement.id == achievementID) {
						return achievement;
					}
				}
			}
		}
		return null;
	}
	
	private void ResetAchievementsHandler(bool status) {
		if (status) {
			if (achievements != null) {
				achievements = null;
			}
			LoadAchievements();
			Debug.Log("Achievements successfully resetted!");
		}
		else {
			Debug.Log("Achievements reset failure!");
		}
	}
}
