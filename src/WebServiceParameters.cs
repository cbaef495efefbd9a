/*
 * Gathers the backend, store and social settings the app reads through static properties,
 * alongside seven groups of per-suffix constants. Most properties forward to TeamCentralControl on
 * every read, so what they return is whatever TeamCentralControl holds at that moment. URL joins
 * the configured base with the "api/" path, and WebRequester puts it in front of every request
 * name it sends. UserID and CurrentlySelectedChallengeID keep a static cache that is filled lazily
 * from PlayerPrefs and written back to PlayerPrefs on every set, so their values survive restarts.
 */
using UnityEngine;

public class WebServiceParameters
{
	#region Members
	
	/// <summary>
	/// Each of the seven suffix groups declares the same twelve settings: a base URL and API key
	/// for live, staging and test, the Android in-app billing key, a store title fragment, a social
	/// namespace, Android and iOS social links, and a version number.
	/// </summary>
	private const string BaseURL_LIVE_MELBEBEX = "https://northfield-powershot.backend.example/PowershotChallenge/";
	/// <summary>
	/// Four API key constants are public and readable from other classes: the live and test keys of
	/// the MELBEBEX and ZENMENIA groups. The rest, including every staging key, are private.
	/// </summary>
	public const string ApiKey_LIVE_MELBEBEX				= "<live-api-key>";

	private const string BaseURL_STAGING_MELBEBEX = "https://staging-northfield-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_STAGING_MELBEBEX			= "<staging-api-key>";

	/// <summary>
	/// All seven groups use the same test base URL, so their test entries differ only in the
	/// settings that sit beside it.
	/// </summary>
	private const string BaseURL_TEST_MELBEBEX = "http://203.0.113.10/PowershotChallenge/";
	public const string ApiKey_TEST_MELBEBEX				= "<test-api-key>";
	
	private const string PublicAndroidIABKey_MELBEBEX 		= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_MELBEBEX 		= "(Northfield Powershot Challenge)";
	
	private const string FacebookNamespace_MELBEBEX			= "melbebexpc";
	private const string FacebookAndroidLink_MELBEBEX		= "http://www.facebook.com/000000000000001";
	private const string FacebookIOSLink_MELBEBEX 			= "fb://profile/000000000000001";

	/// <summary>
	/// Every group sets its version number to 2.
	/// </summary>
	private const long VersionID_MELBEBEX					= 2;
	
	private const string BaseURL_LIVE_ZENMENIA = "https://riverside-powershot.backend.example/PowershotChallenge/";
	public const string ApiKey_LIVE_ZENMENIA				= "<live-api-key>";

	private const string BaseURL_STAGING_ZENMENIA = "";
	private const string ApiKey_STAGING_ZENMENIA			= "";

	private const string BaseURL_TEST_ZENMENIA = "http://203.0.113.10/PowershotChallenge/";
	public const string ApiKey_TEST_ZENMENIA				= "<test-api-key>";
	
	private const string PublicAndroidIABKey_ZENMENIA		= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_ZENMENIA		= "(Riverside Powershot Challenge)";
	
	private const string FacebookNamespace_ZENMENIA		= "zenmeniapc";
	private const string FacebookAndroidLink_ZENMENIA		= "http://www.facebook.com/000000000000002";
	private const string FacebookIOSLink_ZENMENIA			= "fb://profile/000000000000002";

	private const long VersionID_ZENMENIA					= 2;
	
	private const string BaseURL_LIVE_RENNEVIO = "https://harbourside-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_LIVE_RENNEVIO			= "<live-api-key>";

	private const string BaseURL_STAGING_RENNEVIO = "";
	private const string ApiKey_STAGING_RENNEVIO			= "";

	private const string BaseURL_TEST_RENNEVIO = "http://203.0.113.10/PowershotChallenge/";
	private const string ApiKey_TEST_RENNEVIO				= "<test-api-key>";
	
	private const string PublicAndroidIABKey_RENNEVIO	= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_RENNEVIO		= "(Harbourside Powershot Challenge)";
	
	private const string FacebookNamespace_RENNEVIO		= "renneviopc";
	private const string FacebookAndroidLink_RENNEVIO = "http://www.facebook.com/000000000000003";
	private const string FacebookIOSLink_RENNEVIO = "fb://profile/000000000000003";
	
	private const long VersionID_RENNEVIO				= 2;

	private const string BaseURL_LIVE_DORVIREX = "https://redstone-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_LIVE_DORVIREX				= "<live-api-key>";

	private const string BaseURL_STAGING_DORVIREX = "https://staging-redstone-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_STAGING_DORVIREX				= "<staging-api-key>";

	private const string BaseURL_TEST_DORVIREX = "http://203.0.113.10/PowershotChallenge/";
	private const string ApiKey_TEST_DORVIREX					= "<test-api-key>";
	
	private const string PublicAndroidIABKey_DORVIREX		= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_DORVIREX			= "(Redstone Powershot Challenge)";
	
	private const string FacebookNamespace_DORVIREX			= "dorvirexpc";
    private const string FacebookAndroidLink_DORVIREX = "http://www.facebook.com/000000000000004";
	private const string FacebookIOSLink_DORVIREX			= "fb://profile/000000000000004";

	private const long VersionID_DORVIREX					= 2;

	private const string BaseURL_LIVE_PRIRIRA = "https://kingsport-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_LIVE_PRIRIRA			= "<live-api-key>";

	private const string BaseURL_STAGING_PRIRIRA = "https://staging-kingsport-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_STAGING_PRIRIRA			= "<staging-api-key>";

	private const string BaseURL_TEST_PRIRIRA = "http://203.0.113.10/PowershotChallenge/";
	private const string ApiKey_TEST_PRIRIRA				= "<test-api-key>";
	
	private const string PublicAndroidIABKey_PRIRIRA	= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_PRIRIRA		= "(Kingsport Powershot Chall.)";
	
	private const string FacebookNamespace_PRIRIRA		= "pririrapc";
    private const string FacebookAndroidLink_PRIRIRA = "http://www.facebook.com/000000000000005";
	private const string FacebookIOSLink_PRIRIRA			= "fb://profile/000000000000005";

	private const long VersionID_PRIRIRA					= 2;
	
	private const string BaseURL_LIVE_RENVITEC = "";
	private const string ApiKey_LIVE_RENVITEC			= "";

	private const string BaseURL_STAGING_RENVITEC = "";
	private const string ApiKey_STAGING_RENVITEC			= "";

	private const string BaseURL_TEST_RENVITEC = "http://203.0.113.10/PowershotChallenge/";
	private const string ApiKey_TEST_RENVITEC					= "<test-api-key>";
	
	private const string PublicAndroidIABKey_RENVITEC	= "";
	
	private const string RemoveFromIAPTitle_RENVITEC	= "(Whitecrest Powershot Challenge)";
	
	private const string FacebookNamespace_RENVITEC		= "renvitecpc";
	private const string FacebookAndroidLink_RENVITEC	= "";
	private const string FacebookIOSLink_RENVITEC		= "";
	
	private const long VersionID_RENVITEC				= 2;

	private const string BaseURL_LIVE_BRATAVEX = "https://eastvale-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_LIVE_BRATAVEX					= "<live-api-key>";

	private const string BaseURL_STAGING_BRATAVEX = "https://staging-eastvale-powershot.backend.example/PowershotChallenge/";
	private const string ApiKey_STAGING_BRATAVEX				= "<staging-api-key>";

	private const string BaseURL_TEST_BRATAVEX = "http://203.0.113.10/PowershotChallenge/";
	private const string ApiKey_TEST_BRATAVEX						= "<test-api-key>";
	
	private const string PublicAndroidIABKey_BRATAVEX			= "<android-license-key>";
	
	private const string RemoveFromIAPTitle_BRATAVEX			= "(Eastvale Powershot Challenge)";
	
	private const string FacebookNamespace_BRATAVEX			= "asromapc";
	private const string FacebookAndroidLink_BRATAVEX		= "http://www.facebook.com/000000000000006";
	private const string FacebookIOSLink_BRATAVEX			= "fb://profile/000000000000006";

	private const long VersionID_BRATAVEX						= 2;
	
	/*
	 * Common
	 */
	
	private const string APIPath = "api/";
	
	/*******************************
	 * Processing vars
	 */
	
	private static string mUserID = string.Empty;
	private static string mCurrentlySelectedChallengeID = string.Empty;
	
	/// <summary>
	/// Seconds WebRequester waits before failing a request with "TimeOut" when the caller passes a
	/// negative timeout, which the shorter Send does by passing -1.
	/// </summary>
	public const float	TimeOut					= 20.0f;
	
	public static bool Online = false;

	public static double Form;
	
	#endregion Members

	#region Properties
	/* These never change. They just look at our cfg and act as special get's */
	private static string BaseURL
	{
		// Read from TeamCentralControl on each access and never cached, so a change there shows up
		// in the next request URL.
		get {
			return TeamCentralControl.BackendURL;
		}
	}
	public static string ApiKey
	{
		get {
			return TeamCentralControl.BackendAPIKey;
		}
	}

	public static long VersionID
	{
		get {
			return TeamCentralControl.BackendVersion;
		}
	}
	
	public static string PublicAndroidIABKey{
		get {
			return TeamCentralControl.AndroidLicenseKey;
		}
	}
	
	public static string FacebookNamespace{
		get {
			return TeamCentralControl.FacebookAppNamespace;
		}
	}
	
	public static string RemoveFromIAPTitle{
		get {
			return TeamCentralControl.RemoveFromIAPTitle;
		}
	}
	
	/// <summary>
	/// The Android and iOS links both return FacebookURL, so they are always equal whichever
	/// platform asks.
	/// </summary>
	public static string FacebookAndroidLink{
		get {
			return TeamCentralControl.FacebookURL;
		}
	}
	
	public static string FacebookIOSLink{
		get {
			return TeamCentralControl.FacebookURL;
		}
	}
	
	/// <summary>
	/// A fixed address, the same for every configuration; unlike the links above, it does not come
	/// from TeamCentralControl.
	/// </summary>
	public static string FacebookDefaultLink{
		get{
			return "http://powershot.example/";
		}
	}
	
	public static string URL
	{
		// No separator is added here. With a base ending in "/", such as
		// ".../PowershotChallenge/", URL ends in ".../PowershotChallenge/api/". WebRequester then
		// appends the request name directly, so the base must end with a slash and request names
		// must not start with one.
		get { return BaseURL + APIPath; }
	}
	
	public static string UserID
	{
		get { 
			// The empty string marks an unloaded cache. PlayerPrefs is read on first access, and
			// again on every later access while the stored value is still empty.
			if (mUserID == string.Empty) {
				mUserID = PlayerPrefs.GetString("UserID", string.Empty);
			}
			return mUserID;
		}
		set { 
			// Updates the cache and PlayerPrefs together. Nothing here calls PlayerPrefs.Save, so
			// the value is written to disk whenever Unity next saves preferences.
			mUserID = value; 
			PlayerPrefs.SetString("UserID", mUserID);
		}
	}
	
	public static string CurrentlySelectedChallengeID {
		get {
			// Uses the same lazy load and write-through as UserID, under its own PlayerPrefs key.
			if (mCurrentlySelectedChallengeID == string.Empty) {
				mCurrentlySelectedChallengeID = PlayerPrefs.GetString("CurrentlySelectedChallengeID", string.Empty);
			}
			return mCurrentlySelectedChallengeID;
		}
		set {
			mCurrentlySelectedChallengeID = value;
			PlayerPrefs.SetString("CurrentlySelectedChallengeID", mCurrentlySelectedChallengeID);
		}
	}

	#endregion
}
