// Stand-in for the Pushwoosh plug-in (Android): registers with one push token made for this install
// (kept in a file under persistentDataPath); tags and local notifications are kept and printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PushNotificationsAndroid : MonoBehaviour
{
	public Dictionary<string, object> tags = new Dictionary<string, object>();
	public List<string> localNotifications = new List<string>();
	string mToken;

	void Awake() { Debug.Log("Pushwoosh: registered, push token " + getPushToken()); }

	public string getPushToken()
	{
		if (mToken != null) return mToken;
		string path = Path.Combine(Application.persistentDataPath, "pushwoosh_token");
		if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
		return mToken = File.ReadAllText(path).Trim();
	}

	public void setIntTag(string tagName, int tagValue) { SetTag(tagName, tagValue); }
	public void setStringTag(string tagName, string tagValue) { SetTag(tagName, tagValue); }

	void SetTag(string tagName, object tagValue)
	{
		tags[tagName] = tagValue;
		Debug.Log("Pushwoosh: tag " + tagName + " = " + tagValue);
	}

	public void scheduleLocalNotification(string message, int seconds)
	{
		localNotifications.Add(seconds + "s: " + message);
		Debug.Log("Pushwoosh: local notification in " + seconds + " s: " + message);
	}
}
