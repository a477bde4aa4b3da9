/*
 * Keeps a top-N score table per scene in PlayerPrefs, keyed by the loaded scene name,
 * "Local_HighScore_" and the rank. ReportScore starts a coroutine that waits for any earlier
 * report, loads the board, inserts the score in descending order and writes it back, yielding
 * between steps. IsReportingScore tells callers when GetScoreBoard is settled.
 */
using System.Collections;
using UnityEngine;

public class LocalHighscore : MonoBehaviour
{
	private const string tableKey = "Local_HighScore_";

	private int[] highScores;

	private bool isReportingScore;

	public int listSize = 10;

	private void Awake()
	{
	}

	public void ReportScore(int score)
	{
		base.StartCoroutine(this.ReportingScore(score));
	}

	public int[] GetScoreBoard()
	{
		return this.highScores;
	}

	private IEnumerator ReportingScore(int score)
	{
		while (this.isReportingScore)
		{
			yield return null;
		}
		string map = Application.loadedLevelName;
		this.isReportingScore = true;
		// The board is zeroed as each report begins, never under one that runs. Missing keys stay
		// 0, and GetScoreBoard shows a partial board until reporting ends.
		this.highScores = new int[this.listSize];
		for (int i = 0; i < this.listSize; i++)
		{
			if (PlayerPrefs.HasKey(map + "Local_HighScore_" + i))
			{
				this.highScores[i] = PlayerPrefs.GetInt(map + "Local_HighScore_" + i);
			}
			yield return null;
		}
		// The score goes before the first entry it beats, and lower entries shift down with the
		// last one dropped: 90,50,20 with 60 becomes 90,60,50. An equal score does not displace an
		// entry.
		int j = 0;
		while (j < this.highScores.Length)
		{
			if (this.highScores[j] < score)
			{
				int displaced = this.highScores[j];
				for (int k = j; k < this.highScores.Length - 1; k++)
				{
					int nextDisplaced = this.highScores[k + 1];
					this.highScores[k + 1] = displaced;
					displaced = nextDisplaced;
					yield return null;
				}
				this.highScores[j] = score;
				break;
			}
			yield return null;
			j++;
		}
		for (int l = 0; l < this.listSize; l++)
		{
			PlayerPrefs.SetInt(map + "Local_HighScore_" + l, this.highScores[l]);
			yield return null;
		}
		this.isReportingScore = false;
		yield break;
	}

	public bool IsReportingScore()
	{
		return this.isReportingScore;
	}
}
