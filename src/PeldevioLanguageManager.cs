/*
 * Static text lookup by key. Web-synced strings come first, then the dictionary for the stored
 * language, then the English dictionary, and finally the key itself. On first use the stored
 * language is the system language if the game offers it; otherwise it is English, which may also
 * open the language choice. Changing language reloads the dictionary, drops the cached key list
 * and flags challenges for update. Hints are the keys HINT_0, HINT_1 and so on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PeldevioLanguageManager {
	private static Dictionary<string, string> mDefaultLanguage;
	private static Dictionary<string, string> mCurrentLanguage = null;
	
	private static string[] mKeys;

	private static int mLastHint;

	private static string mLanguageName;
	
	public static string[] Keys{
		get{
			if (mCurrentLanguage == null)
				Load();
			if (mCurrentLanguage == null)
				return new string[]{"NoDictionary"};
			if (mKeys == null)
				CreateKeyArray();
			return mKeys;
		}
	}

	public static string UsedLanguage{
		get{
			if (mCurrentLanguage == null)
				Load();
			return mLanguageName;
		}
	}
	
	private static int GetNumOfHints(){
		// Probes 32, 16, 8, 4, 2 down to the first existing hint key, then counts up to the first
		// missing one. E.g. with HINT_0 to HINT_9, 32 and 16 miss, 8 hits, and counting stops at
		// 10.
		int i = 32; //we do this to make it faster if the game has more than 32 hints
		string tag = "HINT_"+i;
		while(!HasKey(tag) && i > 1){
			i/=2;
			tag = "HINT_"+i;
		}
		// Reached 1 with no hit, so only HINT_1 and HINT_0 remain to check.
		if(i == 1){
			if(HasKey("HINT_1"))
				return 2;
			if(HasKey("HINT_0"))
				return 1;
			return 0;
		}
		while(HasKey(tag)){
			i++;
			tag = "HINT_"+i;
		}
		return i;
	}
	
	public static string GetRandomHint(){
		int max = GetNumOfHints();
		int chosen = 0;
		if(max > 1){
			chosen = mLastHint;
			// Redraws until the index differs from the last hint shown, so with two or more hints
			// the same one never appears twice in a row.
			while(mLastHint == chosen){
				chosen = UnityEngine.Random.Range(0,max);
			}
			mLastHint = chosen;
		}
		return Get("HINT_"+chosen);
	}
	
	public static string Get(string key){
		if (key == null)
			return "NULLKEY";
		if(SyncedWebLanguageRequester.HasKey(key))
			return SyncedWebLanguageRequester.Get(key);
		if (mCurrentLanguage == null)
			Load();
		if (mCurrentLanguage == null)
			return "LanguageFileMissing";
		if(!mCurrentLanguage.ContainsKey(key)){
			DebugManager.Log("PeldevioLang","Key not found: "+(key == null ? "NULL" : key));
			return DefaultGet(key);
		}
		return mCurrentLanguage[key];
	}
	
	public static string DefaultGet(string key){
		if (key == null)
			return "NULLKEY";
		if(SyncedWebLanguageRequester.DefaultHasKey(key))
			return SyncedWebLanguageRequester.DefaultGet(key);
		if (mDefaultLanguage == null)
			LoadDefaultLanguage();
		if (mDefaultLanguage == null)
			return "LanguageFileMissing";
		if(!mDefaultLanguage.ContainsKey(key)){
			DebugManager.Log("PeldevioLang","Default Key not found: "+(key == null ? "NULL" : key));
			return key;
		}
		return mDefaultLanguage[key];
	}
	
	public static bool HasKey(string key){
		// A key counts as present when lookup returns something other than the key itself, which
		// is what DefaultGet returns for a missing key.
		return Get(key) != key;
	}
	
	static private bool GameHasLanguage(string Language){
		foreach(string s in TeamCentralControl.AvailableLanguages)
			if(s == Language)
				return true;
		return false;
	}
	
	private static void Load(){
		if(!PlayerPrefs.HasKey("UsedLanguage")){
			if(GameHasLanguage(Application.systemLanguage.ToString()))
				PlayerPrefs.SetString("UsedLanguage", Application.systemLanguage.ToString());
			else{
				PlayerPrefs.SetString("UsedLanguage", "English");
				if(TeamCentralControl.NumberOfAvailableLanguages > 1)
					LanguageChoicePopup.ShowLanguageSelect();
			}
		}
		string language = PlayerPrefs.GetString("UsedLanguage");
		DebugManager.Log("PeldevioLang","PleyerPrefs[UsedLanguage]:"+language);
		mCurrentLanguage = CSVParser.Load(language);
		// The key list is made again for the language now loaded.
		mKeys = null;
		mLanguageName = mCurrentLanguage["LanguageInUse"];
	}
	
	private static void LoadDefaultLanguage(){
		string language = "English";
		DebugManager.Log("PeldevioLang","DefaultLanguage:"+language);
		mDefaultLanguage = CSVParser.Load(language);
	}
	
	public static void Load(string language){
		PlayerPrefs.SetString("UsedLanguage", language.ToString());
		Load();
		ChallengeUpdater.ForceUpdateAllOnNextCheck();
	}
	
	private static void CreateKeyArray(){
		mKeys = new string[mCurrentLanguage.Keys.Count];
		int i = 0;
		foreach(string s in mCurrentLanguage.Keys){
			mKeys[i++] = s;
		}
		// Ordinal sort gives a culture-independent order.
		Array.Sort<string>(mKeys,StringComparer.Ordinal);
	}
	
	public static string GetLanguageCode(){
		if(!PlayerPrefs.HasKey("UsedLanguage")){
			PlayerPrefs.SetString("UsedLanguage", Application.systemLanguage.ToString());
		}
		// Only the part before the first underscore is matched; languages not listed map to en.
		string lang = PlayerPrefs.GetString("UsedLanguage").Split('_')[0];
		switch(lang){
		case "English": return "en";
		case "French": return "fr";
		case "Portuguese": return "pt";
		case "Spanish": return "es";
		case "Catalan": return "ca";
		case "Italian": return "it";
		default: return "en";
		}
	}
}
