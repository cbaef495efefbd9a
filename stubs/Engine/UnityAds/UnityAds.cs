// Stand-in for the Unity Ads plug-in: initializes but reports no campaigns, so no ad can show.
// Only a test's TestCampaignsAvailable makes one available (show then runs its delegates).
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public static class UnityAds
{
	static bool sCampaigns;
	static Action sAvailable, sHide, sShow, sStarted;
	static Action<string, bool> sCompleted;

	public static void Initialize(string gameId) { Debug.Log("UnityAds: initialized (" + gameId + "), no campaigns"); }
	public static void setCampaignsAvailableDelegate(Action d) { sAvailable = d; }
	public static void setHideDelegate(Action d) { sHide = d; }
	public static void setShowDelegate(Action d) { sShow = d; }
	public static void setCampaignsFetchFailedDelegate(Action d) { }
	public static void setVideoCompletedDelegate(Action<string, bool> d) { sCompleted = d; }
	public static void setVideoStartedDelegate(Action d) { sStarted = d; }
	public static bool canShow() { return sCampaigns; }
	public static bool canShowAds() { return sCampaigns; }

	public static bool show(string zoneId, string rewardItemKey, Dictionary<string, string> options)
	{
		if (!sCampaigns) return false;
		sShow.fire();
		sStarted.fire();
		sCompleted.fire(rewardItemKey, false);
		sHide.fire();
		return true;
	}

	/// <summary>Test hook: campaigns arrive (the campaigns-available delegate runs); show then plays a whole video.</summary>
	public static void TestCampaignsAvailable() { sCampaigns = true; sAvailable.fire(); }
}
