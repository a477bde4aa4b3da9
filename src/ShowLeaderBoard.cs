/*
 * Sets the leaderboard icon sprite on wake, and on click looks up the Leaderboard row named after
 * the loaded level.
 */
using UnityEngine;
using GoogleFu;
public class ShowLeaderBoard : MonoBehaviour {
	
	public UISprite gameCenterIcon;
	// Use this for initialization
	void Awake() {
		gameCenterIcon.spriteName = "games_leaderboards_white";
	}
	
	void OnClick() {
		LeaderboardRow theRow = Leaderboard.Instance.GetRow(Application.loadedLevelName);
	}
}
