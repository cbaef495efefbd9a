/*
 * Turns a loosely typed tree of lists and string-keyed dictionaries into challenge objects.
 * ChallengeList.Parse builds one ChallengeData per list entry, and each ChallengeData builds its
 * prize names, ChallengeRound entries, winner ChallengeScoreEntry entries and availability state.
 * Each round may build a ChallengeDivision, which in turn may hold a ChallengeScoreEntry. Required
 * keys are read with direct indexing and casts, so a missing key or a value of another type
 * throws. Optional keys are checked with ContainsKey and fall back to defaults.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class ChallengeList
{
	/// <summary>
	/// Expects data to be a List&lt;object&gt;; the result keeps the list's order and length, and
	/// an empty list gives an empty array.
	/// </summary>
	public static ChallengeData[] Parse(object data)
	{
		List<object> list = (List<object>)data;

		ChallengeData[] challengeData = new ChallengeData[list.Count];

		for (int i = 0; i < challengeData.Length; i++)
		{
			challengeData[i] = new ChallengeData(list[i]);
		}

		return challengeData;
	}
}

public class ChallengeData
{
	public ChallengeData(object data)
	{
		Dictionary<string, object> parsedData = (Dictionary<string, object>) data;

		mChallengeID 	= (string) parsedData ["ChallengeId"];
		mName 			= (string) parsedData ["Name"];

		List<object> parsedPrizes = (List<object>) parsedData ["Prizes"];
		mPrizes = new string[parsedPrizes.Count];
		for (int i = 0; i < mPrizes.Length; i++)
		{
			mPrizes [i] = (string)parsedPrizes [i];
		}

		mRules = (string) parsedData ["Rules"];

		List<object> parsedRounds = (List<object>) parsedData ["Rounds"];
		mRounds							= new ChallengeRound[parsedRounds.Count];
		for (int i = 0; i < mRounds.Length; i++)
		{
			mRounds [i] = new ChallengeRound (parsedRounds[i]);
		}

		// AdjustToUniversal turns a date carrying an offset into UTC, so the comparison against
		// DateTime.UtcNow below is between UTC times.
		mStartDate 	= DateTime.Parse((string)parsedData ["StartDate"], null, System.Globalization.DateTimeStyles.AdjustToUniversal);
		mEndDate 	= DateTime.Parse((string)parsedData ["EndDate"  ], null, System.Globalization.DateTimeStyles.AdjustToUniversal);
		// Computed once at construction and never refreshed as time passes.
		mHasStarted = DateTime.UtcNow >= mStartDate;

		// Without this key Winners stays null rather than an empty array.
		if (parsedData.ContainsKey ("WinnerScores"))
		{
			List<object> winningList = (List<object>)parsedData ["WinnerScores"];
			Winners = new ChallengeScoreEntry[winningList.Count];

			for (int i = 0; i < Winners.Length; i++)
			{
				Winners[i] = new ChallengeScoreEntry(winningList[i]);
			}
		}

		// When the key is absent mPrerequisitesMet keeps its default of false, so the prerequisite
		// block below still runs.
		if (parsedData.ContainsKey ("PrerequisitesMet"))
		{
			mPrerequisitesMet = (bool) parsedData ["PrerequisitesMet"];

            if (mPrerequisitesMet)
            {
                mAvailability = ChallengeAvailability.AVAILABLE;
            }
		}
		else
		{
            Debug.Log("parsedData did not contain a key for 'PrerequisitesMet'");
		}

		// Reached only when prerequisites are not met; a missing key leaves mPrerequisites null,
		// and an empty or missing list leaves mAvailability and mCost unchanged.
		if (!mPrerequisitesMet)
		{
			if (parsedData.ContainsKey("Prerequisites"))
			{
				List<object>  preReqList = (List<object>) parsedData ["Prerequisites"];
				mPrerequisites = new string[preReqList.Count];

				for (int i = 0; i < mPrerequisites.Length; i++)
				{
					mPrerequisites[i] = (string)preReqList[i];
				}
                
                if (mPrerequisites.Length > 0)
                { 
				    mAvailability = ChallengeAvailability.CAN_UNLOCK;
				    // The unlock cost comes from the first prerequisite only: with ["A","B"] the
				    // price of "A" is used.
				    mCost = PriceManager.Get (mPrerequisites [0]);
                }
			}
			else
			{
				 Debug.Log ("parsedData did not contain a key for 'Prerequisites'");
			}
		}
	}

    public string mChallengeID      { get; private set; }
	public string mName 			{ get; private set; }

	public string[] mPrizes			{ get; private set; }

	public string mRules 			{ get; private set; }

	public ChallengeRound[] mRounds 	{ get; private set; }

	public DateTime mStartDate 		{ get; private set; }
	public DateTime mEndDate			{ get; private set; }
	
	public ChallengeScoreEntry[] Winners { get; private set; }

	public string[] mPrerequisites   { get; private set; }
	public bool mPrerequisitesMet    { get; private set; }

	public ChallengeAvailability mAvailability { get; private set; }
	public int mCost 					   { get; private set; }
	
	public bool mHasStarted { get; private set; }

	public void SetAvailability (ChallengeAvailability availability) 
	{
		mAvailability = availability;
	}
}

public class ChallengeRound
{
	public ChallengeRound(object data)
	{
		Dictionary<string, object> parsedData = (Dictionary<string, object>) data;

		mName 				= (string) parsedData ["Name"];
		mStartDate  		= DateTime.Parse((string)parsedData ["StartDate"], null, System.Globalization.DateTimeStyles.AdjustToUniversal);
		mEndDate 			= DateTime.Parse((string)parsedData ["EndDate"], null, System.Globalization.DateTimeStyles.AdjustToUniversal);
		// The cast requires the boxed value to be exactly a long; an int or double here throws
		// InvalidCastException.
		mQualifyingPlayers 	= (long) parsedData ["QualifyingPlayers"];
		mType 			    = (string) parsedData ["Type"];

		if (parsedData.ContainsKey ("Division"))
		{
			// A present key with a null value still creates a ChallengeDivision, which then
			// reports mInitiaited as false.
			Division = new ChallengeDivision(parsedData["Division"]);
		}
		else
		{
			Division = null;
		}
	}

	public string mName 			
	{ 
		get; private set; 
	}

	public DateTime mStartDate 		{ get; private set; }
	public DateTime mEndDate 		{ get; private set; }

	public long mQualifyingPlayers 
	{ 
		get; private set; 
	}

	public string mType 
	{ 
		get; private set; 
	}

	public ChallengeDivision Division { get; private set; }
}

public class ChallengeDivision
{
	public ChallengeDivision(object data)
	{
		if (data == null)
		{
			// A null division still yields an object, so callers can test mInitiaited instead of
			// null; its other fields keep their defaults.
			mInitiaited = false;
			return;
		}

		mInitiaited = true;

		Dictionary<string, object> parsedData = (Dictionary<string, object>) data;

		mStatus 		= (string) parsedData ["Status"];
		// Parsing the ToString form accepts an integer boxed as long, int or string; -1 marks a
		// missing division number.
		mDivisionNumber = parsedData.ContainsKey("DivisionNumber") 		? int.Parse(parsedData["DivisionNumber"].ToString()) 		: -1;
		mHighestScore 	= parsedData.ContainsKey("HighestScore") 		? double.Parse(parsedData["HighestScore"].ToString()) 		: 0;
		mHighestPlayerName = parsedData.ContainsKey("HighestPlayerName")  ? (string)parsedData ["HighestPlayerName"] 			    : string.Empty;
		// Stays null when the key is absent, so callers must check it before use.
		mQualifyingScore   = parsedData.ContainsKey ("LowestQualifying")  ? new ChallengeScoreEntry(parsedData["LowestQualifying"]) : null;

		mOwnScore		= parsedData.ContainsKey("Score")       ? double.Parse(parsedData["Score"].ToString()) : 0;
	}
	
	public bool mInitiaited { get; private set; }

	public string mStatus 
	{ 
		get; private set; 
	}

	public int  mDivisionNumber
	{
		get; private set;
	}

	public double mHighestScore
	{
		get; private set;
	}

	public string mHighestPlayerName
	{
		get; private set;
	}

	public ChallengeScoreEntry mQualifyingScore
	{
		get; private set;
	}

	public double mOwnScore
	{
		get; private set;
	}
}

public class ChallengeScoreEntry
{
	public ChallengeScoreEntry(object data)
	{
		Dictionary<string, object> parsedData = (Dictionary<string, object>)data;

		// Every field is optional: missing keys give empty strings and a score of 0, and Score is
		// parsed from its text form so long, double or string values are all accepted.
		DisplayName = parsedData.ContainsKey("DisplayName") ? (string)parsedData["DisplayName"]	: string.Empty;
		Score = parsedData.ContainsKey("Score") ? double.Parse(parsedData["Score"].ToString()) : 0;
		App = parsedData.ContainsKey("App") ? (string)parsedData["App"] : string.Empty;
	}


	public string DisplayName
	{
		get; private set;
	}

	public double Score
	{
		get; private set;
	}

	public string App
	{
		get; private set;
	}
}
