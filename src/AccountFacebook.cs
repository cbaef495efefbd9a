/*
 * Gets a Facebook access token for a caller and hands it back through a one-shot callback.
 * AcquireToken queues the callback on a static event and, on mobile, takes one of three paths:
 * open a session with read permissions, ask again for only the missing permissions, or read the
 * token at once. Each path ends in SendAccessToken, which fires and clears the event, or in a
 * failure handler that clears it without calling it and passes an error name to
 * AccountHandler.HandleError.
 */
using System.Collections.Generic;

public static class AccountFacebook
{
	/// <summary>
	/// Callbacks pile up until the next token or failure, and every caller added by then gets the
	/// same token.
	/// </summary>
	private static event System.Action<string> OnGetAccessToken;

	private static string[] mMissingPermissions;
	private static readonly string[] REQUIRED_READ_PERMISSIONS = new string[] { "email" };

	public static void AcquireToken(System.Action<string> onGetAccessToken)
	{
		OnGetAccessToken += onGetAccessToken;

		// Off Android and iOS every waiting callback gets null at once, which AccountHandler's
		// token handlers turn into "FBNotLoggedIn".
		if(UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer)
		{
            if (OnGetAccessToken != null)
			    OnGetAccessToken(null);
			OnGetAccessToken = null;
			return;
		}

		if(!IsLoggedIn())
		{
			LogIn();
		}
		else if(!HasPermissions())
		{
			Reauthorize();
		}
		else
		{
			SendAccessToken();
		}
	}

	private static void SendAccessToken()
	{
		string access_token = FacebookAndroid.getAccessToken();
        if (OnGetAccessToken != null)
		    OnGetAccessToken(access_token);
		OnGetAccessToken = null;
	}
	
	private static bool IsLoggedIn()
	{
		return FacebookAndroid.isSessionValid();
	}

	private static bool HasPermissions()
	{
		List<object> current_permissions = new List<object>();
		List<string> missing = new List<string>();
		current_permissions = FacebookAndroid.getSessionPermissions();
		for(int i = 0; i < REQUIRED_READ_PERMISSIONS.Length; ++i)
		{
			if(!current_permissions.Contains(REQUIRED_READ_PERMISSIONS[i]))
			{
				missing.Add(REQUIRED_READ_PERMISSIONS[i]);
			}
		}
		mMissingPermissions = missing.ToArray();
		return mMissingPermissions.Length == 0;
	}

	private static void LogIn()
	{
		FacebookManager.sessionOpenedEvent += OnLogin;
		FacebookManager.loginFailedEvent += OnLoginFail;
		FacebookAndroid.loginWithReadPermissions(REQUIRED_READ_PERMISSIONS);
	}

	private static void OnLogin()
	{
		// Both subscriptions are dropped on either outcome, so a later login result does not
		// answer this request a second time.
		FacebookManager.sessionOpenedEvent -= OnLogin;
		FacebookManager.loginFailedEvent -= OnLoginFail;
		SendAccessToken();
	}

	private static void OnLoginFail(Prime31.P31Error error)
	{
		FacebookManager.sessionOpenedEvent -= OnLogin;
		FacebookManager.loginFailedEvent -= OnLoginFail;
		OnGetAccessToken = null;
		AccountHandler.HandleError("FBLoginFailed");
	}

	private static void Reauthorize()
	{
		FacebookManager.reauthorizationSucceededEvent += ReAuthDone;
		FacebookManager.reauthorizationFailedEvent += ReAuthFailed;
		FacebookAndroid.reauthorizeWithReadPermissions(mMissingPermissions);
	}

	private static void ReAuthDone()
	{
		FacebookManager.reauthorizationSucceededEvent -= ReAuthDone;
		FacebookManager.reauthorizationFailedEvent -= ReAuthFailed;
		SendAccessToken();
	}

	private static void ReAuthFailed(Prime31.P31Error error)
	{
		FacebookManager.reauthorizationSucceededEvent -= ReAuthDone;
		FacebookManager.reauthorizationFailedEvent -= ReAuthFailed;
		OnGetAccessToken = null;
		AccountHandler.HandleError("FBNoAuthorization");
	}
}
