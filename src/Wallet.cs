/// <summary>
/// Holds the player's credits and points as last reported by the server and refreshes them on
/// request. UpdateRequest sends a credits query when logged in and online, and UpdateDone copies
/// any Credits and Points in the answer through the setters. A failure other than a token or key
/// error sends one retry, stored in mRetry, and moves the other listeners to it; a failure of that
/// retry ends the chain. SetCredits compares with the value saved in PlayerPrefs and pops up a
/// notice for any gain.
/// </summary>
public static class Wallet
{
	private static int mPoints;

	public static int Credits { get { return mCredits; } }
	private static int mCredits = 0;
	// The request that retries a failed update; it is not retried again.
	private static WebResult mRetry;

    public static int Points { get { return mPoints; } }

    private static int mFake;

    public static int FakeMoney {
        get{return mFake;}
        set{mFake = value;}
    }

	public static WebResult UpdateRequest()
	{
		// Returns null when nothing is sent, so callers must check, as the retry step does.
		if(!AccountHandler.IsLoggedIn || !WebServiceParameters.Online)
			return null;

		WebResult result = WebServices.GetCredits();
		result.OnCompleteEvent += UpdateDone;
		return result;
	}

	public static void UpdateDone(WebResult result)
	{
		result.OnCompleteEvent -= UpdateDone;
		if(result.Success == false)
		{
			if(result.Error == "InvalidTokenId" || result.Error == "IncorrectApiKey")
				return;

			// Any other failure retries once and moves the remaining listeners over to the new
			// request, leaving out this handler, which UpdateRequest has already added.
			if(result == mRetry)
				return;
			WebResult retry_result = mRetry = UpdateRequest();
			if(retry_result != null && result.OnCompleteEvent != null)
			{
				foreach(System.Delegate evt in result.OnCompleteEvent.GetInvocationList())
				{
					// Delegate equality compares method and target, so this skips only the static
					// UpdateDone.
					if(evt != System.Delegate.CreateDelegate(typeof(System.Action<WebResult>), typeof(Wallet).GetMethod("UpdateDone")))
						retry_result.OnCompleteEvent += evt as System.Action<WebResult>;
				}
			}
			return;
		}

		if(result.Data.ContainsKey("Credits"))
			SetCredits(int.Parse(result.Data["Credits"].ToString()));
		if(result.Data.ContainsKey("Points"))
			SetPoints(int.Parse(result.Data["Points"].ToString()));
	}

	public static void SetCredits(int credits)
	{
		// With 500 saved and 520 received, a notice shows 20 gained. With no saved value or a
		// drop, no notice appears.
		if(UnityEngine.PlayerPrefs.HasKey("SavedCredits") && UnityEngine.PlayerPrefs.GetInt("SavedCredits") < credits)
		{
			PopupManager.SendNotification(PeldevioLanguageManager.Get("POPUP_RECEIVED_TOKENS").Replace("<x>", (credits - UnityEngine.PlayerPrefs.GetInt("SavedCredits")).ToString()), 3f);
		}
		mCredits = credits;
		UnityEngine.PlayerPrefs.SetInt("SavedCredits", credits);
	}

	public static void SetPoints(int points)
	{
		mPoints = points;
	}
}
