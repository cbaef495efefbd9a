/*
 * Holds one score record: its number, text form, competition name and date.
 */
using UnityEngine;

public class ScoreListEntry
{
	public int    mScoreValue;
	public string mScore;
	public string mCompetitionName;
	public string mDate;

	public ScoreListEntry()
	{
	}

	public ScoreListEntry(int scoreValue, string competitionName, string date)
	{
		mScoreValue = scoreValue;
		// The text form is the score's plain ToString result, so 1500 becomes "1500".
		mScore = mScoreValue.ToString();
		mCompetitionName = competitionName;
		mDate = date;
	}
}
