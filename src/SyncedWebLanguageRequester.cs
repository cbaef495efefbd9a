/*
 * Keeps one web-downloaded translation table per language for the current team and answers key
 * lookups from it. Awake keeps a single instance alive across scene loads. Start, Sync and each
 * resume from pause call Refresh, which registers the team's available languages and starts an
 * UpdateLanguage coroutine for each one not already busy. That coroutine reads a version number,
 * downloads and parses the table only when the number is newer than the held one, saves text and
 * version to PlayerPrefs, then redraws all texts. Get and HasKey read the chosen language, while
 * DefaultGet and DefaultHasKey read English; all four return null or false when nothing is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SyncedWebLanguageRequester : MonoBehaviour {
	
	/// <summary>
	/// Also acts as the started flag: every static lookup returns null or false until an Awake has
	/// set it.
	/// </summary>
	static SyncedWebLanguageRequester Instance = null;
	static Dictionary<string, WebSyncedLanguage> Languages = new Dictionary<string, WebSyncedLanguage>();
	
	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			Languages = new Dictionary<string, WebSyncedLanguage>();
		}
		// A copy in a later scene destroys itself, so only the first instance's coroutines and
		// dictionary stay in use.
		if(Instance != this)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	private void Start()
	{
		this.Refresh();
	}
	
	private void AddLanguageIfNotAdded(string language)
	{
		// Entries are keyed by language and team, so a team change adds new entries beside the old
		// ones rather than replacing them.
		if(!Languages.ContainsKey(language +"_"+ TeamCentralControl.Team))
		{
			string PrefsKey = "language_synced_"+ language;
			if(!PlayerPrefs.HasKey(PrefsKey))
			{
				WebSyncedLanguage Lang = new WebSyncedLanguage(language, TeamCentralControl.Team.ToString(), PlayerPrefs.GetString(PrefsKey));
				Languages.Add(Lang.mLanguageKey, Lang);
			}
		}
	}
	
	/// <summary>
	/// Used to force the syncos to start updating content
	/// </summary>
	public void Refresh()
	{
		if(Instance == null)
		{
			return;
		}
		foreach(string Lang in TeamCentralControl.AvailableLanguages)
		{
			DebugManager.Log("SLang", "Did recive lang: "+Lang+ "from TeamCentralControl.AvailableLanguages ");
			this.AddLanguageIfNotAdded(Lang);
		}
		
		foreach(string PossibleLanguage in Languages.Keys)
		{
			WebSyncedLanguage Lang = Languages[PossibleLanguage];
			// The two flags keep a second Refresh, such as one from a quick pause and resume, from
			// starting a duplicate download for a language still in flight.
			if(!Lang.mPendingUpdate && !Lang.mPendingVersionCheck)
			{
				StartCoroutine(this.UpdateLanguage(Languages[PossibleLanguage]));
			}
		}
	}
	
	/// <summary>
	/// Used to force the syncos to start updating content
	/// </summary>
	public static void Sync()
	{
		Instance.Refresh();
	}
	
	/// <summary>
	/// Updates/creates one language by given team from Web
	/// </summary>
	/// <returns>CoRoutine</returns>
	IEnumerator UpdateLanguage(WebSyncedLanguage language)
	{
		// Set before the first yield, so a Refresh in the same frame already sees this language as
		// busy.
		language.mPendingVersionCheck = true;
		
		WWW versionRequest = new WWW(language.GetBaseURL() +"/"+ language.mLanguage + "/version.txt");
		DebugManager.Log("SLang", language.GetBaseURL() +"/"+ language.mLanguage + "/version.txt");
		DisposeIndicator disposeIndicator = new DisposeIndicator();
		// After ten seconds the timer flags the indicator and disposes the request. A request that
		// ends sooner is still disposed when the timer fires, but its result has been read by
		// then.
		StartCoroutine(TimeOut(versionRequest, 10f, disposeIndicator));
		yield return versionRequest;
		DebugManager.Log("SLang", "Should try to update language:" + language);
		language.mPendingVersionCheck = false;
		
		// The indicator is read right after the wait, so a timed-out request is handled like a
		// failed one and the held table stays.
		if(!disposeIndicator.IsDisposed && string.IsNullOrEmpty(versionRequest.error))
		{
			int version = 0;
			if(int.TryParse(versionRequest.text, out version))
			{
				// Only a newer number downloads. With version 3 held, a remote "4" fetches
				// language.txt, while a remote "3" or "2" leaves the table as it is.
				if(language.mLanguageVersion < version)
				{
					language.mPendingUpdate = true;
					
					WWW translationDataRequest = new WWW(language.GetBaseURL() +"/"+ language.mLanguage + "/language.txt");
					disposeIndicator = new DisposeIndicator();
					StartCoroutine(TimeOut(translationDataRequest, 10f, disposeIndicator));
					yield return translationDataRequest;
					if(!disposeIndicator.IsDisposed && string.IsNullOrEmpty(translationDataRequest.error))
					{
						if(language.mLanguageValues != null)
						{
							language.mLanguageValues.Clear();
						}
						
						language.mLanguageValues = CSVParser.parseLanguage(translationDataRequest.text);
						// Kept for the next start, which reads them in WebSyncedLanguage.
						language.mLanguageVersion = version;
						// These keys match the ones the WebSyncedLanguage constructor reads, so
						// the next start loads this table without a download.
						PlayerPrefs.SetString(language.mTeam +"_"+ language.mLanguage +"_web", translationDataRequest.text);
						PlayerPrefs.SetInt(language.mTeam +"_"+ language.mLanguage +"_web_version", version);
					}
					else
					{
						if(language.mLanguage == "English")
						{
							DebugManager.Log("SLang","Could not load English from: "+language.GetBaseURL() +"/"+ language + "/language.txt");
						}
					}
					language.mPendingUpdate = false;
				}
			}
			else
			{
				DebugManager.Log("SLang","Could not parse version number for language from web");
			}
		}
		else
		{
			DebugManager.Log("SLang", "========Could not load language from web");
		}

		
		// Runs after every check, whether or not it downloaded, so screens redraw with whatever
		// table is now held.
		TextGetTag.UpdateAllTexts();
		FitSpriteTextFontSize.FitAllTexts();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
		{
			DebugManager.Log("SLang", "====== refreshing languages!");
			Refresh();
		}
	}
	
	IEnumerator TimeOut(WWW requestRoutine, float timeOut, DisposeIndicator indicator)
	{
		yield return new WaitForSeconds(timeOut);
		indicator.Disposed();
		requestRoutine.Dispose();
	}
	
	
	/// <summary>
	/// checks if the language key exists on a loaded language
	/// </summary>
	/// <param name='key'>
	/// Key to check.
	/// </param>
	/// <returns>
	/// True if key exists
	/// </returns>
	public static bool HasKey(string key)
	{
		if(Instance == null)
		{
			return false;
		}
		
		// Built the same way as mLanguageKey: "French" with a team that prints as "Home" looks up
		// "French_Home".
		string Lang = PeldevioLanguageManager.UsedLanguage +"_"+ TeamCentralControl.Team;
		if(!Languages.ContainsKey(Lang))
		{
			return false;
		}
		
		return Languages[Lang].HasKey(key);
	}
	
	/// <summary>
	/// Get a specific key value from the preselected language
	/// </summary>
	/// <param name='key'>
	/// Key name
	/// </param>
	/// <returns>
	/// Resulting string
	/// </returns>
	public static string Get(string key)
	{
		if(Instance == null)
		{
			return null;
		}
		
		string Lang = PeldevioLanguageManager.UsedLanguage +"_"+ TeamCentralControl.Team;
		if(!Languages.ContainsKey(Lang))
		{
			return null;
		}
		WebSyncedLanguage CurrentLang = Languages[Lang];
		
		if(!CurrentLang.HasKey(key))
		{
			return null;
		}
		
		return CurrentLang.GetValue(key);
	}
	
	/// <summary>
	/// checks if the language key exists on a loaded language
	/// </summary>
	/// <param name='key'>
	/// Key to check.
	/// </param>
	/// <returns>
	/// True if key exists
	/// </returns>
	public static bool DefaultHasKey(string key)
	{
		if(Instance == null)
		{
			return false;
		}
		
		// The same lookup fixed to English, for use as a fallback when the chosen language lacks a
		// key.
		string Lang = "English_"+ TeamCentralControl.Team;
		if(!Languages.ContainsKey(Lang))
		{
			return false;
		}
		
		return Languages[Lang].HasKey(key);
	}
	
	/// <summary>
	/// Get the english key value (fallback)
	/// </summary>
	/// <param name='key'>
	/// key value in english
	/// </param>
	/// <returns>
	/// Resulting string (null if not found)
	/// </returns>
	public static string DefaultGet(string key)
	{
		if(Instance == null)
		{
			return null;
		}
		
		string Lang = "English_"+ TeamCentralControl.Team;
		if(!Languages.ContainsKey(Lang))
		{
			return null;
		}
		
		WebSyncedLanguage CurrentLang = Languages[Lang];
		
		if(!CurrentLang.HasKey(key))
		{
			return null;
		}
		
		return CurrentLang.GetValue(key);
	}
}

//To cache the language values
public class WebSyncedLanguage
{
	public Dictionary<string, string> mLanguageValues;
	public int mLanguageVersion;
	
	public string mTeam;
	public string mLanguage;
	public string mLanguageKey;
	
	public bool mPendingUpdate;
	public bool mPendingVersionCheck;

	/// <summary>
	/// Fills the entry from PlayerPrefs only. A missing version key is written as 0. With a stored
	/// version above 0 and saved text present, both are loaded; otherwise mLanguageValues stays
	/// null and HasKey answers false until the first download.
	/// </summary>
	public WebSyncedLanguage(string language, string team, string toPars)
	{
		DebugManager.Log("SLang", "======Language set in WebSyncedLanguage:" + language);
		DebugManager.Log("SLang", "======" + PlayerPrefs.GetString("UsedLanguage"));
		DebugManager.Log("SLang", "======" + team);
		mLanguage = language;
		mLanguageKey = language +"_"+ team;
		mTeam = team;
		
		string VersionPlayerPref = team +"_"+ language +"_web_version";
		if(!PlayerPrefs.HasKey(VersionPlayerPref))
		{
			mLanguageVersion = 0;
			PlayerPrefs.SetInt(VersionPlayerPref, mLanguageVersion);
		}
		
		int storedVersion = PlayerPrefs.GetInt(VersionPlayerPref);
		if(storedVersion != 0)
		{
			string PlayerPrefKey = team +"_"+ language +"_web";
			if(PlayerPrefs.HasKey(PlayerPrefKey) || mLanguageVersion != 0)
			{
				// The stored texts and their version stand until a newer download.
				mLanguageVersion = storedVersion;
				mLanguageValues = CSVParser.parseLanguage(PlayerPrefs.GetString(PlayerPrefKey));
			}
		}
	}
	
	public string GetBaseURL()
	{
		// The team name is lowercased for the folder. Callers append "/" plus the language and
		// then "/version.txt" or "/language.txt".
		return "http://www.game-content.example/wp-content/asstets201201/_translations/_psc/_"+mTeam.ToLower();
	}
	
	public void Download()
	{
	}
	
	public bool HasKey(string key)
	{
		// Null until a table is loaded from PlayerPrefs or the web, so a fresh entry answers false
		// instead of throwing.
		if(mLanguageValues == null || !mLanguageValues.ContainsKey(key))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Throws for a missing key, so each caller checks HasKey first.
	/// </summary>
	public string GetValue(string key)
	{
		return mLanguageValues[key];
	}
}

/// <summary>
/// Shared by UpdateLanguage and its TimeOut coroutine, so the waiting side can tell a timeout from
/// a real finish.
/// </summary>
public class DisposeIndicator
{
	public bool IsDisposed { get; private set; }
	public DisposeIndicator()
	{
		IsDisposed = false;
	}
	public void Disposed()
	{
		IsDisposed = true;
	}
}
