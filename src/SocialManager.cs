using System.Collections.Generic;

/// <summary>
/// Posts a language text to the player's Facebook feed when a Facebook session is open.
/// </summary>
public static class SocialManager
{
	public static void ShareOnFacebook(string key)
	{
		ShareOnFacebook(key, new Dictionary<string, string>());
	}

	/// <summary>
	/// Each tag in the text of key, e.g. "&lt;score&gt;", is replaced by its value.
	/// </summary>
	public static void ShareOnFacebook(string key, Dictionary<string, string> tags)
	{
		string text = PeldevioLanguageManager.Get(key);
		foreach(KeyValuePair<string, string> tag in tags)
			text = text.Replace(tag.Key, tag.Value);

		if(!FacebookAndroid.isSessionValid())
			return;

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["message"] = text;
		FacebookAndroid.graphRequest("me/feed", "POST", parameters);
	}
}
