/*
 * Button that opens the social achievements or leaderboard view, chosen by show; when not signed
 * in, a click only starts authentication.
 */
using UnityEngine;

public class ShowGameCenter : MonoBehaviour {
	
	public enum Type {
		Achievements,
		LeaderBoards
	};
	
	public Type show;
	
	void OnClick() {
		if (!GameCenter.Instance.IsUserAuthenticated()) {
			GameCenter.Instance.Initialize();
		}
		else { 
			if (show == Type.LeaderBoards)
				GameCenter.Instance.ShowLeaderboardUI();
			else if (show == Type.Achievements)
				GameCenter.Instance.ShowAchievementUI();
		}
	}
}
