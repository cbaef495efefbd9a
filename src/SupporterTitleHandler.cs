/*
 * Tracks the player's supporter title. The score and title index are cached in statics and
 * persisted in PlayerPrefs. UpdateRequest fetches the score from the web service, and UpdateDone
 * parses it. UpdateScore then saves the score and recomputes the index against a 15-entry table.
 * When the index rises, OpenGraphCentral is told, and its callback queues a toast and a Facebook
 * share.
 */
using UnityEngine;
using System.Collections.Generic;


public class SupporterTitleHandler {
	
	/// <summary>
	/// Built lazily on the first read of Titles.
	/// </summary>
	private static SupporterTitle[] mSupporterTitles = null;
	static SupporterTitle[] Titles
	{
		get
		{
			if(mSupporterTitles == null)
			{
				BuildTitleArray();
			}
			
			return mSupporterTitles;
		}
	}
	
	/// <summary>
	/// -1 means not yet loaded; the first read takes "SupporterTitle" from PlayerPrefs with a
	/// default of 0. The score is stored as a float, so the saved value loses double precision.
	/// </summary>
	private static double mSupporterTitleScore = -1;
	public static double SupporterTitleScore
	{
		get
		{
			if(mSupporterTitleScore == -1)
			{
				mSupporterTitleScore = PlayerPrefs.GetFloat("SupporterTitle",0);
			}
			
			return mSupporterTitleScore;
		}
		set
		{
			mSupporterTitleScore = value;
			PlayerPrefs.SetFloat("SupporterTitle",(float)mSupporterTitleScore);
		}
	}
	
	/// <summary>
	/// Uses the same -1 sentinel, loading "TitleIndex" with a default of 0.
	/// </summary>
	private static int mCurrentTitle = -1;
	public static int CurrentTitle
	{
		get
		{
			if(mCurrentTitle == -1)
			{
				mCurrentTitle = PlayerPrefs.GetInt("TitleIndex",0);
			}
			
			return mCurrentTitle;
		}
		set
		{
			mCurrentTitle = value;
			PlayerPrefs.SetInt("TitleIndex",mCurrentTitle);
		}
	}
	
	public static string GetTitle()
	{
		return Titles[CurrentTitle].mName;
	}
	
	private static void BuildTitleArray()
	{
		// Entries are in ascending order of their second argument, and CalculateTitle's top-down
		// scan relies on that.
		mSupporterTitles = new SupporterTitle[15];
		
		int index = 0;
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_0", 0);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_1", 100);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_2", 500);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_3", 2000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_4", 5000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_5", 10000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_6", 25000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_7", 50000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_8", 100000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_9", 150000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_10", 200000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_11", 250000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_12", 500000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_13", 750000);
		mSupporterTitles[index++] = new SupporterTitle("PROFILE_SUPPORTER_TITLE_14", 1000000);
	}
	
	static void CalculateTitle()
	{
		double score = SupporterTitleScore;
		
		// Scans from the last entry down and takes the first entry whose mScore is at or below the
		// score. With mScore values 0, 100, 500, 2000, 5000 and so on, a score of 3000 stops at
		// index 3. A score below every mScore leaves CurrentTitle unchanged.
		for(int i = Titles.Length-1; i >= 0; i--)
		{
			if(score >= Titles[i].mScore)
			{
				CurrentTitle = i;
				break;
			}
		}
	}
	
	public static void UpdateScore(double score)
	{
		// The old index is captured before recomputing, so only a rise triggers the notification;
		// a drop is saved silently.
		int previousIndex = CurrentTitle;
		
		SupporterTitleScore = score;
		CalculateTitle();
		
		//Toast about new title
		if(CurrentTitle > previousIndex)
		{
			// The toast and the share run only when ActOnTitle invokes this callback, and they
			// read CurrentTitle at that time.
			OpenGraphCentral.ActOnTitle(OGC.Gain, CurrentTitle, string.Empty, () => 
			{	
				ToastManager.QueueToast(PeldevioLanguageManager.Get("TOAST_NEW_TITLE_TITLE"), PeldevioLanguageManager.Get("TOAST_NEW_TITLE_DESC") + " " + Titles[CurrentTitle].mName + "!");
					
				string eventTag = "STH_N";
				
				Dictionary<string, string> customTags = new Dictionary<string, string>();
				customTags.Add("<supporter title>", Titles[CurrentTitle].mName);
				customTags.Add("<supporter title index>", CurrentTitle.ToString());
				
				SocialManager.ShareOnFacebook(eventTag, customTags);
			});
		}
	}
	
	public static void UpdateRequest()
	{
		// Nothing is requested when logged out or offline.
		if(AccountHandler.IsLoggedIn == false || WebServiceParameters.Online == false)
		{
			return;
		}
		
		WebResult result = WebServices.GetTitleScore();
		
		result.OnCompleteEvent += UpdateDone;
	}
	
	static void UpdateDone(WebResult result)
	{
		// Unsubscribes itself so it handles each result only once.
		result.OnCompleteEvent -= UpdateDone;
		
		if(result.Success == false)
		{
			return;
		}
		
		if(result.Data.ContainsKey("TitleScore"))
		{
			// A result without "TitleScore" leaves the stored score and title unchanged.
			UpdateScore(double.Parse(result.Data["TitleScore"].ToString()));
		}
	}
}
