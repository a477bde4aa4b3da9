/*
 * Holds UI rows for a ranking list. Callers fill one row by zero-based rank, clear every row, or
 * fetch a row by one-based rank.
 */
using UnityEngine;

public class HighScoreWindow : MonoBehaviour {

	[System.Serializable]
	public class RankingInfo
	{
		public UITexture profileImage;
		public UILabel nameLabel;
		public UILabel scoreLabel;
	}
	public RankingInfo[] rankingInfos;

	public LocalHighscore localHighScore;
	public void SetRanginkInfo(int rank, Texture2D image, string name, string score)
	{
		// Ranks outside 0 to Length-1 are ignored, and a null image keeps the row's previous
		// texture.
		if(rank >= 0 && rank < rankingInfos.Length)
		{
			if(image != null)
			{
				rankingInfos[rank].profileImage.mainTexture = image;
			}
			if(rankingInfos[rank].nameLabel != null)
			{
				rankingInfos[rank].nameLabel.text = name;
			}
			if(rankingInfos[rank].scoreLabel != null)
			{
				rankingInfos[rank].scoreLabel.text = score;
			}
		}
	}

	public void ClearRangingInfo()
	{
		for(int x = 0; x < rankingInfos.Length; x++)
		{
			// Null rows and null widgets are skipped, so partly assigned rows clear without
			// errors.
			if(rankingInfos[x] == null)
			{
				continue;
			}

			if(rankingInfos[x].profileImage != null)
			{
				rankingInfos[x].profileImage.mainTexture = null;
			}
			if(rankingInfos[x].nameLabel != null)
			{
				rankingInfos[x].nameLabel.text = string.Empty;
			}
			if(rankingInfos[x].scoreLabel != null)
			{
				rankingInfos[x].scoreLabel.text = string.Empty;
			}
		}
	}

	public RankingInfo GetRankInfo(int rank)
	{
		// Unlike SetRanginkInfo, this takes a one-based rank: rank 1 returns rankingInfos[0], and
		// 0 or any rank past the array returns null.
		if(rank > 0 && rank - 1 < rankingInfos.Length)
			return rankingInfos[rank - 1];

		return null;
	}
}
