/*
 * Turns the game's achievements into Facebook Open Graph actions. Each ActOn method picks an
 * object type and an ID and hands them to Act. For a league, the ID joins challenge and league
 * with an underscore, as "c7_2". Act posts only while the Android session is valid, and calls done
 * right after graphRequest returns, without waiting on any reply.
 */
using System;
using System.Collections.Generic;

public enum OGC
{
	Gain,
	Unlock,
	Advance,
	Highscore,
	Qualify,
	Win
}

/// <summary>
/// Publishes the game's Facebook actions (e.g. "gain" a title) when a Facebook session is open.
/// The callback always runs afterwards.
/// </summary>
public static class OpenGraphCentral
{
	public static void ActOnTitle(OGC action, int title, string message, Action done)
	{
		Act(action, "title", title.ToString(), message, done);
	}

	public static void ActOnPlayer(OGC action, string playerID, string message, Action done)
	{
		Act(action, "player", playerID, message, done);
	}

	public static void ActOnLeague(OGC action, string challengeID, int league, string message, Action done)
	{
		Act(action, "league", challengeID + "_" + league, message, done);
	}

	public static void ActOnChallenge(OGC action, string challengeID, string message, Action done)
	{
		Act(action, "challenge", challengeID, message, done);
	}

	public static void ActOnPrize(OGC action, string challengeID, string message, Action done)
	{
		Act(action, "prize", challengeID, message, done);
	}

	private static void Act(OGC action, string objectType, string objectID, string message, Action done)
	{
		if(FacebookAndroid.isSessionValid())
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters[objectType] = objectID;
			if(!string.IsNullOrEmpty(message))
				parameters["message"] = message;
			// OGC.Highscore, for example, posts to "me/<namespace>:highscore", with the object
			// under its type's key, e.g. {"title": "3"}.
			FacebookAndroid.graphRequest("me/" + TeamCentralControl.FacebookAppNamespace + ":" + action.ToString().ToLower(), "POST", parameters);
		}
		done();
	}
}
