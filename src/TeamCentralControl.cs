/*
 * Holds per-team build and service settings in mTeamData and exposes the entry chosen by
 * SelectedTeam through getters. Most getters are static and read the single Instance set in Awake.
 * Each getter first raises a negative SelectedTeam to 0 and writes that back, then returns an
 * empty string, zero, Team.NONE or a default language set when the index is past the end of
 * mTeamData, so an out-of-range index gives a fallback, not an exception. Awake also builds the
 * static AvailableLanguages list, so the Instance must wake before any static getter or that list
 * is used.
 */
using System;
using UnityEngine;
public class TeamCentralControl : MonoBehaviour
{
	public AppStatus CurrentAppStatus;
	/// <summary>
	/// An index into mTeamData. Getters correct negative values to 0 but leave values at or past
	/// the length alone, and those select the fallbacks.
	/// </summary>
	[HideInInspector]
	public int SelectedTeam;
	/// <summary>
	/// Used by the backend getters for any app status other than STAGING or LIVE, whichever team is
	/// selected.
	/// </summary>
	public string mURLTest;
	public string mAPIKeyTest;
	public TeamData[] mTeamData;
	/// <summary>
	/// Filled once in Awake, in a fixed order, with one entry per enabled language of the selected
	/// team.
	/// </summary>
	public static string[] AvailableLanguages;
	/// <summary>
	/// The first component to wake. Every static getter dereferences it.
	/// </summary>
	public static TeamCentralControl Instance;
	private AvailableLanguage mAvailableLanguages
	{
		get
		{
			// Writes the correction back into SelectedTeam, as every getter below does.
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				// A fresh AvailableLanguage has English on, so a missing team reports one
				// language, English.
				return new AvailableLanguage();
			}
			return this.mTeamData[this.SelectedTeam].Languages;
		}
	}
	public static int NumberOfAvailableLanguages
	{
		get
		{
			// Counted from the flags on each read, not taken from the AvailableLanguages array
			// built in Awake.
			return TeamCentralControl.Instance.mAvailableLanguages.NumberOfUsedLanguages;
		}
	}
	public static string TeamName
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].TeamName;
		}
	}
	public static string TeamDomain
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].TeamDomain;
		}
	}
	/// <summary>
	/// An instance getter: it reads this component's own fields, so it also works on a component
	/// that is not Instance.
	/// </summary>
	public string ProductName
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].ProductName;
		}
	}
	public string BundleIdentifier
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].PackageName;
		}
	}
	/// <summary>
	/// Returns the status without any team check.
	/// </summary>
	public static AppStatus AppStatus
	{
		get
		{
			return TeamCentralControl.Instance.CurrentAppStatus;
		}
	}
	public static Team Team
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				// Team.NONE is the fallback when the index is past the end.
				return Team.NONE;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].Team;
		}
	}
	public static string UpdateURL
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			// On Android the store link is built from the trimmed PackageName; on every other
			// platform, including the editor, it is built from ITunesAppID.
			if (Application.platform == RuntimePlatform.Android)
			{
				return "https://play.google.com/store/apps/details?id=" + TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].PackageName.Trim();
			}
			return "https://itunes.apple.com/app/id" + TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].ITunesAppID.Trim();
		}
	}
	public static string BackendURL
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			// Example: STAGING returns URLStaging and LIVE returns URLLive. Any other status
			// returns mURLTest, but an out-of-range team still returns empty first.
			switch (TeamCentralControl.Instance.CurrentAppStatus)
			{
			case AppStatus.STAGING:
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].URLStaging.Trim();
			case AppStatus.LIVE:
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].URLLive.Trim();
			default:
				return TeamCentralControl.Instance.mURLTest.Trim();
			}
		}
	}
	public static string BackendAPIKey
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			// Switches on CurrentAppStatus exactly as BackendURL does, so a URL and a key read
			// together come from the same environment.
			switch (TeamCentralControl.Instance.CurrentAppStatus)
			{
			case AppStatus.STAGING:
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].APIKeyStaging.Trim();
			case AppStatus.LIVE:
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].APIKeyLive.Trim();
			default:
				return TeamCentralControl.Instance.mAPIKeyTest.Trim();
			}
		}
	}
	public static int BackendVersion
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				// Zero is the fallback version when no team entry exists.
				return 0;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].BackendVersion;
		}
	}
	public static string AndroidLicenseKey
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].AndroidLicenseKey.Trim();
		}
	}
	public static string RemoveFromIAPTitle
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].RemoveFromIAPTitle.Trim();
		}
	}
	public string PushwooshAppID
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			// Trimmed like the other service identifiers; the instance getters here all read this
			// component, not Instance.
			return this.mTeamData[this.SelectedTeam].PushwooshAppID.Trim();
		}
	}
	public string PushwooshAppIDTest
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].PushwooshAppIDTest.Trim();
		}
	}
	public string PushwooshProjectID
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].PushwooshProjectID.Trim();
		}
	}
	public string FacebookDisplayName
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].FacebookDisplayName.Trim();
		}
	}
	public string FacebookAppID
	{
		get
		{
			if (this.SelectedTeam < 0)
			{
				this.SelectedTeam = 0;
			}
			if (this.SelectedTeam >= this.mTeamData.Length)
			{
				return string.Empty;
			}
			return this.mTeamData[this.SelectedTeam].FacebookAppID.Trim();
		}
	}
	public static string FacebookPageID
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].FacebookPageID.Trim();
		}
	}
	public static string FacebookAppNamespace
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].FacebookAppNamespace.Trim();
		}
	}
	public static string FacebookURL
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			// Android and the Windows editor get a web page link, and other platforms get a
			// profile link in the app's scheme. An empty page ID leaves only the prefix.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// Goes through the FacebookPageID getter, which repeats the clamp and range check
				// and trims again.
				return "http://www.facebook.com/" + TeamCentralControl.FacebookPageID.Trim();
			}
			return "fb://profile/" + TeamCentralControl.FacebookPageID.Trim();
		}
	}
	public static string ApplifierGameID
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			// Android reads the Android IDs, and every other platform reads the iOS IDs.
			if (Application.platform == RuntimePlatform.Android)
			{
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].ApplifierAndroidGameID.Trim();
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].ApplifierIOSGameID.Trim();
		}
	}
	public static string ApplifierZoneID
	{
		get
		{
			if (TeamCentralControl.Instance.SelectedTeam < 0)
			{
				TeamCentralControl.Instance.SelectedTeam = 0;
			}
			if (TeamCentralControl.Instance.SelectedTeam >= TeamCentralControl.Instance.mTeamData.Length)
			{
				return string.Empty;
			}
			if (Application.platform == RuntimePlatform.Android)
			{
				return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].ApplifierAndroidZoneID.Trim();
			}
			return TeamCentralControl.Instance.mTeamData[TeamCentralControl.Instance.SelectedTeam].ApplifierIOSZoneID.Trim();
		}
	}
	private void Awake()
	{
		// The first instance becomes Instance and survives scene loads. A later copy destroys its
		// whole GameObject, so other components on that object go with it.
		if (TeamCentralControl.Instance == null)
		{
			TeamCentralControl.Instance = this;
		}
		if (TeamCentralControl.Instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			// The array is sized to the enabled count before filling, so each index CheckLangAvail
			// writes fits. The call order fixes the list order: English, Spanish and Italian
			// enabled gives ["English", "Spanish", "Italian"].
			TeamCentralControl.AvailableLanguages = new string[this.mAvailableLanguages.NumberOfUsedLanguages];
			int nextIndex = 0;
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.English, "English", nextIndex);
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.French, "French", nextIndex);
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.Portuguese, "Portuguese", nextIndex);
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.Spanish, "Spanish", nextIndex);
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.Catalan, "Catalan", nextIndex);
			nextIndex = this.CheckLangAvail(this.mAvailableLanguages.Italian, "Italian", nextIndex);
		}
	}
	/// <summary>
	/// Writes Name at Index when the flag is set and returns the next free slot; otherwise it
	/// returns Index unchanged.
	/// </summary>
	private int CheckLangAvail(bool Language, string Name, int Index)
	{
		if (Language)
		{
			TeamCentralControl.AvailableLanguages[Index] = Name;
			return Index + 1;
		}
		return Index;
	}
}
