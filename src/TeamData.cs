/*
 * Holds one team's build and service settings as a serializable record: names and domain, live and
 * staging backend settings, store IDs, push, Facebook and ad-network identifiers, and supported
 * languages.
 */
using UnityEngine;

[System.Serializable]
public class TeamData
{
	public string	TeamName;
	public Team		Team;
	public string	PackageName;
	public string	ProductName;
	public string	TeamDomain;

	/// <summary>
	/// Live and staging settings each pair a URL with its API key.
	/// </summary>
	public string	URLLive;
	public string	APIKeyLive;
	public string	URLStaging;
	public string	APIKeyStaging;
	public int		BackendVersion;
	public string	AndroidLicenseKey;
	public string	RemoveFromIAPTitle;
	public string	ITunesAppID;
	
	public string	PushwooshAppID;
	public string	PushwooshAppIDTest;
	public string	PushwooshProjectID;

	public string	FacebookDisplayName;
	public string	FacebookAppID;
	public string 	FacebookPageID;
	public string 	FacebookAppNamespace;

	public string	ApplifierAndroidGameID;
	public string	ApplifierAndroidZoneID;
	public string	ApplifierIOSGameID;
	public string	ApplifierIOSZoneID;

	public AvailableLanguage Languages;
}
