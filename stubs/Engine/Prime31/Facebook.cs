// Stand-in for the Prime31 Facebook plug-in (Android): no session on this device, so login and
// reauthorization fail and nothing is posted. Only a test's TestOpenSession opens a session.
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;

public static class FacebookManager
{
	public static Action sessionOpenedEvent;
	public static Action<P31Error> loginFailedEvent;
	public static Action reauthorizationSucceededEvent;
	public static Action<P31Error> reauthorizationFailedEvent;
}

public static class FacebookAndroid
{
	static string sToken;
	static List<object> sPermissions = new List<object>();

	public static bool isSessionValid() { return sToken != null; }
	public static string getAccessToken() { return sToken; }
	public static List<object> getSessionPermissions() { return new List<object>(sPermissions); }

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (isSessionValid()) sessionOpened();
		else FacebookManager.loginFailedEvent.fire(new P31Error("No Facebook session on this device"));
	}

	public static void reauthorizeWithReadPermissions(string[] permissions)
	{
		FacebookManager.reauthorizationFailedEvent.fire(new P31Error("No Facebook authorization on this device"));
	}

	public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
	{
		string request = httpMethod + " " + graphPath + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
		if (!isSessionValid()) { Debug.Log("Facebook: no session, not posted: " + request); return; }
		Debug.Log("Facebook: not sent from this device: " + request);
	}

	/// <summary>Test hook: opens a session with this token (permissions default to "email") and reports it opened.</summary>
	public static void TestOpenSession(string token, string[] permissions = null)
	{
		sToken = token;
		sPermissions = new List<object>(permissions ?? new[] { "email" });
		sessionOpened();
	}

	static void sessionOpened() { FacebookManager.sessionOpenedEvent.fire(); }
}
