/*
 * Keeps a local top-ten score list in PlayerPrefs and loads it on first use. TestScore inserts a
 * score at its sorted place, shifts lower entries down and drops the tenth, then saves. It reports
 * true only when the score lands first.
 */
using System;
using UnityEngine;

public class HighscoreHandler
{
	private static ScoreListEntry[] mScores;

	public static ScoreListEntry[] GetHighscores()
	{
		if (HighscoreHandler.mScores == null)
		{
			HighscoreHandler.LoadScores();
		}
		return HighscoreHandler.mScores;
	}

	public static bool TestScore(int score, string competitionName)
	{
		if (HighscoreHandler.mScores == null)
		{
			HighscoreHandler.LoadScores();
		}
		bool inserted = false;
		bool isNewHighscore = false;
		// Entries are in descending order, with empty slots after them. A score must be strictly
		// higher to displace an entry: with a list of 500 and 300, a score of 400 lands at index 1
		// and 300 moves to index 2. When all ten slots are full, a score not above any of them is
		// not saved.
		for (int i = 0; i < HighscoreHandler.mScores.Length; i++)
		{
			if (HighscoreHandler.mScores[i] == null)
			{
				HighscoreHandler.mScores[i] = new ScoreListEntry(score, competitionName, DateTime.Now.ToString("yyyy-MM-dd"));
				inserted = true;
				if (i == 0)
				{
					isNewHighscore = true;
				}
				break;
			}
			if (score > HighscoreHandler.mScores[i].mScoreValue)
			{
				if (i == 0)
				{
					isNewHighscore = true;
				}
				for (int j = HighscoreHandler.mScores.Length - 1; j > i; j--)
				{
					HighscoreHandler.mScores[j] = HighscoreHandler.mScores[j - 1];
				}
				HighscoreHandler.mScores[i] = new ScoreListEntry(score, competitionName, DateTime.Now.ToString("yyyy-MM-dd"));
				inserted = true;
				break;
			}
		}
		if (inserted)
		{
			HighscoreHandler.SaveScores();
		}
		return isNewHighscore;
	}

	private static void SaveScores()
	{
		// Empty slots are skipped and their keys are left as they were; each entry is stored as
		// score, name and date joined by '|'.
		for (int i = 0; i < HighscoreHandler.mScores.Length; i++)
		{
			if (HighscoreHandler.mScores[i] != null)
			{
				PlayerPrefs.SetString("HScore" + i, string.Concat(new string[]
				{
					HighscoreHandler.mScores[i].mScore,
					"|",
					HighscoreHandler.mScores[i].mCompetitionName,
					"|",
					HighscoreHandler.mScores[i].mDate
				}));
			}
		}
	}

	private static void LoadScores()
	{
		HighscoreHandler.mScores = new ScoreListEntry[10];
		for (int i = 0; i < HighscoreHandler.mScores.Length; i++)
		{
			HighscoreHandler.mScores[i] = HighscoreHandler.Parse(PlayerPrefs.GetString("HScore" + i.ToString(), string.Empty));
		}
	}

	/// <summary>
	/// Reverses the SaveScores format; an empty string means an empty slot.
	/// </summary>
	private static ScoreListEntry Parse(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			return null;
		}
		ScoreListEntry scoreListEntry = new ScoreListEntry();
		string[] fields = data.Split(new char[]
		{
			"|"[0]
		});
		scoreListEntry.mScore = fields[0];
		scoreListEntry.mCompetitionName = fields[1];
		scoreListEntry.mDate = fields[2];
		scoreListEntry.mScoreValue = int.Parse(scoreListEntry.mScore);
		return scoreListEntry;
	}
}
