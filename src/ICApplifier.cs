/*
 * Wraps UnityAds behind static state. The first Start initializes it from TeamCentralControl IDs
 * and registers the callbacks. Launch shows an ad only when Available passes, fetching the user ID
 * first if none is known. After a video completes, the wallet is refreshed after a delay, with one
 * more refresh if the credits have not changed. The static Instance supplies the MonoBehaviour
 * needed for the delayed Invoke calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ICApplifier : MonoBehaviour
{
    /// <summary>
    /// Set only after UnityAds.Initialize runs; while the game ID is empty it stays false, so each
    /// later Start tries Initialize again.
    /// </summary>
    private static bool mInitialized = false;
	/// <summary>
	/// Assigned by the most recent Start; the video-completed callback needs it to call Invoke.
	/// </summary>
	private static ICApplifier Instance;
	/// <summary>
	/// Set to true by the campaigns-available callback and never reset in this class.
	/// </summary>
	private static bool mCampaignsAvailable = false;
	private static string mZone;
	
	public static Action CampaignsAvailableEvent;
	
	// Use this for initialization
	void Start ()
	{
		if(!mInitialized)
		{
			Initialize();
		}
		
		// Assigned even when initialization was skipped, so Instance can exist while mInitialized
		// is false.
		Instance = this;
	}
	
	static void Initialize ()
	{
		if(string.IsNullOrEmpty(TeamCentralControl.ApplifierGameID))
		{
			Debug.LogWarning("Could not find an Applifier ID. Skipping Applifier initialization.");
			return;
		}
		
	    // UnityAds must be initialized before the delegates below are registered.
	    UnityAds.Initialize(TeamCentralControl.ApplifierGameID);
		mInitialized = true;
		
		mZone = TeamCentralControl.ApplifierZoneID;
		
		UnityAds.setCampaignsAvailableDelegate(ApplifierImpactCampaignsAvailable);
		UnityAds.setHideDelegate(ApplifierImpactClose);
		UnityAds.setShowDelegate(ApplifierImpactOpen);
		UnityAds.setCampaignsFetchFailedDelegate(ApplifierImpactCampaignsFetchFailed);
		UnityAds.setVideoCompletedDelegate(ApplifierImpactVideoCompleted);
		UnityAds.setVideoStartedDelegate(ApplifierImpactVideoStarted);
	}
	
	public static void Launch ()
	{
		if(Available() == false)
		{
			return;
		}
		
		// With no user ID, Launch only starts the request; the ad is shown from HandleUserID once
		// the ID arrives.
		if(string.IsNullOrEmpty(WebServiceParameters.UserID))
		{
			WebResult result = WebServices.GetUserID();
			
			result.OnCompleteEvent += HandleUserID;
			
			return;
		}
		
		Dictionary<string, string> options = new Dictionary<string, string>();
		// The user ID goes to UnityAds under the "sid" key.
		options["sid"] = WebServiceParameters.UserID;
		
		UnityAds.show(mZone, string.Empty, options);
	}
	
	static void HandleUserID(WebResult result)
	{
		// A failed request or a missing "UserId" key drops the launch silently; no ad is shown.
		if(result.Success == false || result.Data.ContainsKey("UserId") == false)
		{
			return;
		}
		
		WebServiceParameters.UserID = result.Data["UserId"].ToString();
		
		// Available is checked again because conditions may have changed while the ID request was
		// pending.
		if(Available())
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			options["sid"] = WebServiceParameters.UserID;
			
			UnityAds.show(mZone, string.Empty, options);
		}	
	}
	
	/// <summary>
	/// All checks must pass, in this order: initialized, reachable network, logged in, campaigns
	/// loaded, zone set, and both UnityAds checks.
	/// </summary>
	public static bool Available()
	{
        if (mInitialized == false)
        {
            return false;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        if (AccountHandler.IsLoggedIn == false)
        {
            return false;
        }

        if (mCampaignsAvailable == false ||
            string.IsNullOrEmpty(mZone) == true ||
            UnityAds.canShow() == false ||
            UnityAds.canShowAds() == false)
        {
            return false;
        }

		return true;
	}
	
	/// <summary>
	/// Mirrors Available in the same order and returns the message for the first failing check, so
	/// an empty string means Available would return true.
	/// </summary>
	public static string GetUnavailableCode ()
	{
		if(mInitialized == false)
		{
			return "Not initialized";
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return "No internet connection detected, please try again";
		}	
		
		if(AccountHandler.IsLoggedIn == false)
		{
			return "User not logged in";
		}
		
		if(mCampaignsAvailable == false)
		{
			return "No campaigns currently available, please try again later";
		}
		
		if(string.IsNullOrEmpty(mZone) == true)
		{
			return "Faulty Zone ID";
		}
		
		if(UnityAds.canShow() == false)
		{
			return "Can not show Ad screen";
		}
		
		if(UnityAds.canShowAds() == false)
		{
			return "Can not show Ads";
		}
		
		return string.Empty;
	}
	
	static void ApplifierImpactCampaignsAvailable()
	{
		Debug.Log("IMPACT: CAMPAIGNS READY!");
		mCampaignsAvailable = true;
		
		// Listeners are notified only if every other Available condition also holds, such as being
		// logged in and online.
		if(CampaignsAvailableEvent != null && Available())
		{
			CampaignsAvailableEvent();
		}
	}

	static void ApplifierImpactCampaignsFetchFailed()
	{
		Debug.Log("IMPACT: CAMPAIGNS FETCH FAILED!");
	}
	
	static void ApplifierImpactOpen()
	{
		Debug.Log("IMPACT: OPEN!");
	}

	static void ApplifierImpactClose()
	{	
		Debug.Log("IMPACT: CLOSE!");
	}
	
	static void ApplifierImpactVideoCompleted (string rewardItemKey, bool skipped)
	{
		Debug.Log("IMPACT: VIDEO COMPLETE : " + rewardItemKey + " - " + skipped);
		
		// The wallet refresh runs 3 seconds after the video ends.
		Instance.Invoke("DelayedUpdateRequest", 3f);
	}
	
	void DelayedUpdateRequest()
	{
		// Credits from before the refresh, kept so OnWalletUpdate can tell whether the balance
		// changed.
		mPrevCredits = Wallet.Credits;
		
		Wallet.UpdateRequest().OnCompleteEvent += OnWalletUpdate;
	}
	
	void OnWalletUpdate(WebResult result)
	{		
		if(result.Success == false || result.Data.ContainsKey("Credits") == false)
		{
			return;
		}
		
		// If the returned credits equal mPrevCredits, one more refresh is scheduled 7 seconds
		// later; if they differ, nothing more happens.
		if(int.Parse(result.Data["Credits"].ToString()) == mPrevCredits)
		{
			Invoke("DelayedUpdateRequestEnd", 7);
		}
	}
	
	void DelayedUpdateRequestEnd()
	{
		// No handler is attached here, so the chain ends after at most two refreshes per completed
		// video.
		Wallet.UpdateRequest();
	}
	
	static int mPrevCredits = 0;
	
	static void ApplifierImpactVideoStarted()
	{
		Debug.Log("IMPACT: VIDEO STARTED!");
	}
}
