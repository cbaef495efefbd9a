/*
 * Turns each client action into a named server request: every public method builds a fresh
 * parameter dictionary, adds the API key from WebServiceParameters, and hands the endpoint name
 * and dictionary to WebRequester.Send, returning its WebResult untouched. The class holds no state
 * of its own. Token-bound calls read AccountHandler.TokenID at call time, and the challenge-list
 * calls attach it only while AccountHandler.IsLoggedIn is true. Several calls also add
 * PeldevioLanguageManager's language code the same way. SubmitScore is the one method that
 * reshapes game data, flattening a SessionResult into nested dictionaries and lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WebServices
{
	/// <summary>
	/// Returns the fixed platform string sent as DeviceType by the sign-in, account-linking and
	/// account-creation calls.
	/// </summary>
	private static string GetDeviceType()
	{
		return "Android";
	}

	private static string GetDeviceID()
	{
		return "TODO";
	}
				
	/// <summary>
	/// Sends only platform, version and API key; it reads no token, so it can run before any
	/// sign-in.
	/// </summary>
	public static WebResult InitializeGame()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["Platform"] = "Android";
		parameters["VersionId"] = WebServiceParameters.VersionID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "initgame", parameters );
	}

	/// <summary>
	/// Nothing from the result is stored here; callers read the returned WebResult themselves.
	/// </summary>
	public static WebResult SignIn( string email, string password )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["Email"] = email;
		parameters["Password"] = password;
		parameters["DeviceType"] = GetDeviceType();
		parameters["DeviceId"] = GetDeviceID();		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "login", parameters );
	}

	/// <summary>
	/// Combines the SignIn fields with FbAccessToken, so both identities reach the server in a
	/// single request.
	/// </summary>
	public static WebResult LinkAccountToFacebook( string email, string password, string fbAccessToken )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["Email"] = email;
		parameters["Password"] = password;
		parameters["DeviceType"] = GetDeviceType();
		parameters["DeviceId"] = GetDeviceID();		
		parameters["FbAccessToken"] = fbAccessToken;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;

		return WebRequester.Send( "linkaccountfb", parameters );
	}


	/// <summary>
	/// Token-only sign-in: the Facebook access token takes the place of email and password, while
	/// the device fields are still sent.
	/// </summary>
	public static WebResult SignInWithFacebook( string fbAccessToken )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["FbAccessToken"] = fbAccessToken;
		parameters["DeviceType"] = GetDeviceType();
		parameters["DeviceId"] = GetDeviceID();		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "loginfb", parameters );
	}

	/// <summary>
	/// The language code is read from PeldevioLanguageManager at call time and sent alongside the
	/// email.
	/// </summary>
	public static WebResult ResetPassword(string email)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		parameters ["Email"] = email;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();
		
		return WebRequester.Send( "initiatepasswordreset", parameters );
	}

	/// <summary>
	/// Passes an extra 30f argument to Send, as CreateUserFacebook and SubmitScore do; the other
	/// calls use Send's two-argument form.
	/// </summary>
	public static WebResult CreateUser( string email, string password, string displayName )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["Email"] = email;
		parameters["Password"] = password;
		parameters["DisplayName"] = displayName;
		parameters["DeviceType"] = GetDeviceType();
		parameters["DeviceId"] = GetDeviceID();		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "createuser", parameters, 30f );
	}

	public static WebResult CreateUserFacebook( string fbAccessToken )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["FbAccessToken"] = fbAccessToken;
		parameters["DeviceType"] = GetDeviceType();
		parameters["DeviceId"] = GetDeviceID();		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "createuserfb", parameters, 30f );
	}

	/// <summary>
	/// TokenID is read when this is called, so whatever AccountHandler holds at that moment is what
	/// gets sent.
	/// </summary>
	public static WebResult GetAccountInfo()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "accountinfo", parameters );
	}
	
	/// <summary>
	/// Partial update: each new value is added only when it is non-empty, so passing null or an
	/// empty string leaves that field out of the request.
	/// </summary>
	public static WebResult ChangeAccountInfo( string currentPassword, string newDisplayName, string newEmail, string newPassword )
	{		
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		parameters["TokenId"] = AccountHandler.TokenID;
		if( !string.IsNullOrEmpty( newDisplayName ) )
			parameters["DisplayName"] = newDisplayName;
		if( !string.IsNullOrEmpty( newEmail ) )
			parameters["Email"] = newEmail;
		// The new password goes under NewPassword so it does not overwrite the Password key, which
		// holds the current one.
		if( !string.IsNullOrEmpty( newPassword ) )
			parameters["NewPassword"] = newPassword;
		// The current password is added unconditionally, even when it is null, unlike the optional
		// new values above.
		parameters["Password"] = currentPassword;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();
		
		return WebRequester.Send( "changeaccountinfo", parameters );
	}

	/// <summary>
	/// Sends no TokenId; the Facebook access token goes with the API key and language code.
	/// </summary>
	public static WebResult ChangeAccountInfoFacebook(string fbAccessToken)
	{		
		Dictionary<string, object> parameters = new Dictionary<string, object>();		
		parameters["FbAccessToken"] = fbAccessToken;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();
				
		return WebRequester.Send( "changeaccountinfofb", parameters );
	}

	/// <summary>
	/// TokenId is attached only when AccountHandler reports a login, so anonymous calls send no
	/// token field at all.
	/// </summary>
	public static WebResult ListChallenges()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		if( AccountHandler.IsLoggedIn )
			parameters["TokenId"] = AccountHandler.TokenID;

		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();

		return WebRequester.Send( "listchallenges", parameters ); 
	}

	/// <summary>
	/// Same optional-token rule and fields as ListChallenges; only the endpoint name differs.
	/// </summary>
	public static WebResult ListChallengeIDs()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		if( AccountHandler.IsLoggedIn )
			parameters["TokenId"] = AccountHandler.TokenID;
		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();
		
		return WebRequester.Send( "listchallengeids", parameters ); 
	}

	/// <summary>
	/// The id list object itself is stored as the ChallengeIds value, with no conversion here.
	/// </summary>
	public static WebResult GetChallengeDetails(List<string> challengeIds)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		if( AccountHandler.IsLoggedIn )
			parameters["TokenId"] = AccountHandler.TokenID;
		
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters ["LanguageCode"] = PeldevioLanguageManager.GetLanguageCode();
		parameters ["ChallengeIds"] = challengeIds;
		
		return WebRequester.Send( "getchallengedetails", parameters ); 
	}

	/// <summary>
	/// A null or empty challengeID leaves ChallengeId out of the request; VersionId is sent as in
	/// InitializeGame.
	/// </summary>
	public static WebResult StartGame( string challengeID )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();		
		parameters["TokenId"] = AccountHandler.TokenID;
		if(!string.IsNullOrEmpty(challengeID))
			parameters["ChallengeId"] = challengeID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters["VersionId"] = WebServiceParameters.VersionID;

		return WebRequester.Send( "startgame", parameters ); 
	}

	/// <summary>
	/// Builds a nested payload: ScoreData holds the used player, the lives left and a Shots list,
	/// and each shot holds BoostItems plus a Swipes list.
	/// </summary>
	public static WebResult SubmitScore( string sessionID, double score, SessionResult sessionResult )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters ["SessionId"] = sessionID;
		parameters ["Score"] = score;
		
		Dictionary<string, object> scoreData = new Dictionary<string, object>();
		scoreData ["UsedPlayer"] = sessionResult.mUsedPlayer;
		scoreData ["LivesLeft"] = sessionResult.mLivesLeft;
		
		ShotResult[] shots = sessionResult.mShots;
		
		List<object> shotsList = new List<object>();
		// Null entries in mShots are skipped, so Shots can be shorter than the array; for example,
		// three slots with one null yield two shots.
		for(int i=0;i<shots.Length;i++)
		{
			if(shots[i] == null)
				continue;
			
			Dictionary<string, object> shot = new Dictionary<string,object>();

			// The return value of CreateBoostList is stored under BoostItems as is.
			shot["BoostItems"] = shots[i].CreateBoostList();

			List<Dictionary<string, object>> swipes = new List<Dictionary<string, object>>();
			// One swipe entry per element of mScoreResults, with raw timing and angle sent as
			// TimingOffset and AngleOffset.
			for(int j=0;j<shots[i].mScoreResults.Length;j++)
			{
				Dictionary<string, object> swipe = new Dictionary<string, object>();
				swipe["TimingOffset"] = shots[i].mScoreResults[j].mRawTiming;
				swipe["AngleOffset"] = shots[i].mScoreResults[j].mRawAngle;
				// Speed and Length are fixed at 0.0 and 1.0 for every swipe rather than taken from
				// the score result.
				swipe["Speed"] = 0.0;
				swipe["Length"] = 1.0;
				swipes.Add(swipe);
			}

			shot["Swipes"] = swipes;

			shotsList.Add(shot);
		}

		scoreData["Shots"] = shotsList;
		
		parameters ["ScoreData"] = scoreData;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "submitscore", parameters, 30f);
	}

	/// <summary>
	/// Token-only query: like GetPrices, ListMarketItems, GetTitleScore and GetUserID, it sends
	/// just TokenId and ApiKey.
	/// </summary>
	public static WebResult GetCredits()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;

		return WebRequester.Send( "getcredits", parameters ); 
	}

	public static WebResult GetPrices()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "getprices", parameters ); 
	}

	/// <summary>
	/// ExpectedPriceToPay carries the caller's expected total along with the item names and the
	/// game session.
	/// </summary>
	public static WebResult BuyItems( string gameSessionID, List<string> items, int expectedPrice )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters ["GameSessionId"] = gameSessionID;
		parameters ["Items"] = items;
		parameters ["ExpectedPriceToPay"] = expectedPrice;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "buyitems", parameters ); 
	}


	/// <summary>
	/// Same fields as BuyItems; only the endpoint name differs.
	/// </summary>
	public static WebResult BuyItemsWithPoints( string gameSessionID, List<string> items, int expectedPrice )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters ["GameSessionId"] = gameSessionID;
		parameters ["Items"] = items;
		parameters ["ExpectedPriceToPay"] = expectedPrice;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "buyitemswithpoints", parameters ); 
	}

	/// <summary>
	/// verificationData accepts any object and is stored in the dictionary without conversion;
	/// credits is sent as a long.
	/// </summary>
	public static WebResult AddCredits( long credits, System.Object verificationData)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters ["Credits"] = credits;
		parameters ["VerificationData"] = verificationData;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;

		return WebRequester.Send( "addcreditsandroid", parameters ); 
	}

	public static WebResult ListMarketItems()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "listmarketitems", parameters ); 
	}

	public static WebResult GetTitleScore()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		
		return WebRequester.Send( "gettitlescore", parameters ); 
	}


	/// <summary>
	/// The caller's ID is sent under the DeviceId key, in place of the value GetDeviceID returns.
	/// </summary>
	public static WebResult SubscribeToNotifications( string pushwooshID )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters["DeviceId"] = pushwooshID;
		
		return WebRequester.Send( "subscribenotifications", parameters ); 
	}

	/// <summary>
	/// Same three fields as SubscribeToNotifications, sent to the unsubscribe endpoint.
	/// </summary>
	public static WebResult UnsubscribeToNotifications( string pushwooshID )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		parameters["DeviceId"] = pushwooshID;
		
		return WebRequester.Send( "unsubscribenotifications", parameters ); 
	}

	public static WebResult GetUserID()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters ["TokenId"] = AccountHandler.TokenID;
		parameters["ApiKey"] = WebServiceParameters.ApiKey;
		return WebRequester.Send( "getuserid", parameters ); 
	}
}
