/*
 * Keeps a local cache of challenge details in PlayerPrefs and refreshes it from web services each
 * time the component is enabled. A short delayed call first requests the current list of challenge
 * IDs. Update polls that request, drops cached entries whose IDs are gone, and requests details
 * only for new, stale or force-flagged challenges. When the details arrive, or when none are
 * needed, they are merged into the cache, entries without data are dropped, the cache is saved,
 * and the data goes to the SelectChallengeManager. A timeout sends the player to a configured
 * menu, and any other failure retries the whole chain after the same delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MiniJSON;
using UnityEngine;

public class ChallengeUpdater : MonoBehaviour
{
	private const string CachedChallengesKey = "CachedChallenges";

	/// <summary>
	/// The cache is stored as a JSON array of strings, where each string is a CachedChallenge
	/// written with ToString and read back with CachedChallenge.Parse. A missing or empty pref
	/// gives an empty array.
	/// </summary>
	private static string[] CachedChallengeStrings
	{
		get
		{
			string cached = PlayerPrefs.GetString(CachedChallengesKey, string.Empty);

			if (string.IsNullOrEmpty(cached))
			{
				return new string[0];
			}

			List<object> cachedList = Json.Deserialize(cached) as List<object>;

			object[] objs = cachedList.ToArray();
			string[] strings = new string[objs.Length];

			for (int x = 0; x < strings.Length; ++x)
			{
				strings[x] = objs[x].ToString();
			}

			return strings;
		}
		set
		{
			PlayerPrefs.SetString(CachedChallengesKey, Json.Serialize(value));
		}
	}

	/// <summary>
	/// Each read parses the stored list again, so changes to the returned objects persist only if
	/// the array is assigned back.
	/// </summary>
	private static CachedChallenge[] CachedChallenges
	{
		get
		{
			string[] strings = CachedChallengeStrings;
			CachedChallenge[] challenges = new CachedChallenge[strings.Length];

			for (int x = 0; x < challenges.Length; ++x)
			{
				challenges[x] = CachedChallenge.Parse(strings[x]);
			}

			return challenges;
		}
		set
		{
			string[] strings = new string[value.Length];

			for (int x = 0; x < strings.Length; ++x)
			{
				strings[x] = value[x].ToString();
			}

			CachedChallengeStrings = strings;
		}
	}

	/// <summary>
	/// Static so a forced refresh requested anywhere applies to the next ID list processed by any
	/// instance. HandleChallengeIds clears it.
	/// </summary>
	private static bool mForceUpdateAll = false;
	public static void ForceUpdateAllOnNextCheck()
	{
		mForceUpdateAll = true;
	}
	
	public SelectChallengeManager mManager;

	public string mSignUpID;
	public bool mHallOfFame;

	public string mTimeOutMenu;

	public TextScrollPopups.ScrollTextPopupRequest mNoInternetConnection;
	
	private WebResult mIdResult;
	private WebResult mChallengeResult;

	private bool mUpdated = false;

	void OnEnable()
	{
		Invoke("GetUpdatedChallenges", 0.05f);
	}

	/// <summary>
	/// A fetch starts only when neither request is pending and the object is active, so repeated
	/// calls don't stack requests. The spinner count raised here is lowered in Update once the
	/// request finishes.
	/// </summary>
	public void GetUpdatedChallenges()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			TextScrollPopups.RequestPopup(mNoInternetConnection);
		}
		else if (mIdResult == null && mChallengeResult == null && gameObject.activeInHierarchy)
		{
			mIdResult = WebServices.ListChallengeIDs();
			mUpdated = false;
			SpinningFootballManager.IncreaseSpinningFootball();
		}
	}

	void Update()
	{
		if (mIdResult != null && mIdResult.IsDone)
		{
			SpinningFootballManager.DecreaseSpinningFootball();

			// A success leaves restart true. A failure that is not a timeout leaves it false and
			// schedules a fresh ID fetch.
			bool restart = false;
			if (mIdResult.Success)
			{
				restart = true;
				List<object> ids = (List<object>)mIdResult.Data["ChallengeIds"];
				// This can start the details request in mChallengeResult, which the block below
				// handles on a later frame.
				HandleChallengeIds(ids);
			}
			else if (mIdResult.Error == "TimeOut")
			{
				MenuManager.GoToMenuScreen(mTimeOutMenu);
				mIdResult = null;
				return;
			}

			mIdResult = null;
			
			if (!restart)
			{
				Invoke("GetUpdatedChallenges", 0.05f);
			}
		}

		// mUpdated stops the same result from being applied twice. It is reset only when a new ID
		// fetch begins.
		if (mChallengeResult != null && mChallengeResult.IsDone && !mUpdated)
		{
			SpinningFootballManager.DecreaseSpinningFootball();

			bool restart = false;
			if (mChallengeResult.Success)
			{	
				restart = true;
				List<object> data = (List<object>)mChallengeResult.Data["ChallengeDetails"];
				HandleChallenges(data);
				mUpdated = true;
			}
			else if (mChallengeResult.Error == "TimeOut")
			{
				MenuManager.GoToMenuScreen(mTimeOutMenu);
				mChallengeResult = null;
				return;
			}

			mChallengeResult = null;
			
			if (!restart)
			{
				Invoke("GetUpdatedChallenges", 0.05f);
			}
		}
	}

	private void HandleChallengeIds(List<object> idList)
	{
		object[] ids = idList.ToArray();
		string[] challengeIds = new string[ids.Length];

		for (int x = 0; x < ids.Length; ++x)
		{
			challengeIds[x] = ids[x] as string;
		}

		CachedChallenge[] cachedChalls = CachedChallenges;

		List<string> getChallenges = new List<string>();


		// Remove cached challenges that no longer exist

		int cachedIndex = 0;

		// The index advances only when an entry is kept, because a removal shifts the next entry
		// into the same slot. For example, cached [A,B,C] against server [B] removes A at 0, keeps
		// B, then removes C at 1.
		while (cachedIndex < cachedChalls.Length)
		{
			bool NoMatchFound = true;

			for (int i = 0; i < challengeIds.Length; ++i)
			{
				if (cachedChalls[cachedIndex].mChallenge == challengeIds[i])
				{
					NoMatchFound = false;
					break;
				}
			}

			if (NoMatchFound)
			{
				ArrayHelper.RemoveIndexFromArray(cachedIndex, cachedChalls, out cachedChalls);
			}
			else
			{
				++cachedIndex;
			}
		}


		// Check to see what should be updated

		for (int i = 0; i < challengeIds.Length; ++i)
		{
			bool MatchFound = false;

			// When forced, the ID is queued here and may be queued again below if its cache entry
			// also reports ShouldUpdate.
			if(mForceUpdateAll)
			{
				getChallenges.Add(challengeIds[i]);
				MatchFound = true;
			}

			for (int c = 0; c < cachedChalls.Length; ++c)
			{
				if (cachedChalls[c].mChallenge == challengeIds[i])
				{
					MatchFound = true;
										
					if (cachedChalls[c].ShouldUpdate())
					{
						getChallenges.Add(challengeIds[i]);
						break;
					}
				}
			}

			// IDs with no cache entry are always requested.
			if (!MatchFound)
			{
				getChallenges.Add(challengeIds[i]);
			}
		}

		mForceUpdateAll = false;


		// Remove cached challenges that have invalid cache data

		CachedChallenge[] hasData = new CachedChallenge[0];

		// Entries with null mData are dropped before saving, so the next check treats them as new.
		for (int c = 0; c < cachedChalls.Length; ++c)
		{
			if (cachedChalls[c].mData != null)
			{
				ArrayHelper.AddObjectToArray(cachedChalls[c], hasData, out hasData);
			}
		}

		cachedChalls = hasData;

		CachedChallenges = cachedChalls;


		if (getChallenges.Count > 0)
		{
			mChallengeResult = WebServices.GetChallengeDetails(getChallenges);
			SpinningFootballManager.IncreaseSpinningFootball();
		}
		else 
		{
			// With nothing to fetch, the handler runs on an empty list so the manager still
			// receives the cached data.
			HandleChallenges(new List<object>(0));
		}
	}

	private void HandleChallenges(List<object> challs)
	{
		CachedChallenge[] cachedChalls = CachedChallenges;

		foreach (object ch in challs)
		{
			Dictionary<string, object> challenge = (Dictionary<string, object>)ch;

			bool found = false;

			// The loop does not break, so every cache entry with this ID gets the new data.
			for (int c = 0; c < cachedChalls.Length; ++c)
			{
				if (cachedChalls[c].mChallenge == challenge["ChallengeId"].ToString())
				{
					cachedChalls[c].mData = challenge;
					cachedChalls[c].mLastUpdated = System.DateTime.UtcNow;
					found = true;
				}
			}

			if (!found)
			{
				ArrayHelper.AddObjectToArray(new CachedChallenge() { mChallenge = challenge["ChallengeId"].ToString(), mData = challenge, mLastUpdated = System.DateTime.UtcNow}, cachedChalls, out cachedChalls);
			}
		}


		// Remove cached challenges that have invalid cache data

		CachedChallenge[] hasData = new CachedChallenge[0];

		for (int c = 0; c < cachedChalls.Length; ++c)
		{
			if (cachedChalls[c].mData != null)
			{
				ArrayHelper.AddObjectToArray(cachedChalls[c], hasData, out hasData);
			}
		}

		cachedChalls = hasData;

		CachedChallenges = cachedChalls;


		List<object> messageChallenges = new List<object>();

		for (int c = 0; c < cachedChalls.Length; ++c)
		{
			if (cachedChalls[c].mData != null)
			{
				messageChallenges.Add(cachedChalls[c].mData);
			}
		}

		// Update the data
		mManager.RefreshChallengeData(messageChallenges);
	}
}
