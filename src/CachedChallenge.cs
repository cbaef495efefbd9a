/*
 * Holds a challenge's fetched data together with the UTC time it was fetched, and turns it to and
 * from a JSON string. ToString stores that time as ticks, and Parse rebuilds it as UTC.
 * ShouldUpdate gives true once more than five minutes have passed since mLastUpdated.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// A challenge's details as last fetched, kept in PlayerPrefs by ChallengeUpdater.
/// </summary>
public class CachedChallenge
{
	private const double MaxAgeMinutes = 5;

	public string mChallenge;
	public Dictionary<string, object> mData;
	public DateTime mLastUpdated;

	public bool ShouldUpdate()
	{
		return (DateTime.UtcNow - mLastUpdated).TotalMinutes > MaxAgeMinutes;
	}

	public override string ToString()
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["mChallenge"] = mChallenge;
		json["mData"] = mData;
		json["mLastUpdated"] = mLastUpdated.Ticks;
		return Json.Serialize(json);
	}

	public static CachedChallenge Parse(string text)
	{
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(text);
		CachedChallenge challenge = new CachedChallenge();
		challenge.mChallenge = (string)json["mChallenge"];
		challenge.mData = json["mData"] as Dictionary<string, object>;
		// The unboxing cast works only because Json.Deserialize returns whole numbers as long; a
		// missing key throws.
		challenge.mLastUpdated = new DateTime((long)json["mLastUpdated"], DateTimeKind.Utc);
		return challenge;
	}
}
