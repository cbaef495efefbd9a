using UnityEngine;

public class SplashManager : MonoBehaviour
{
    private static SplashManager Local;
    public Popup mWrongVersionPopup;
    public string mMainMenuID;
    public ChoicePopups.ChoicePopupRequest mNoInternetRequest;
    public ChoicePopups.ChoicePopupRequest mNoServerRequest;

    private WebResult mResult;
    
    private bool justLoaded;

    private void Awake()
    {
        if (Local == null)
        {
            Local = this;
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        justLoaded = true;
    }

    private void OnEnable()
    {
        base.Invoke("Init", 0.1f);
    }

    public void Init()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable && !WebServiceParameters.Online && string.IsNullOrEmpty(GameLogic.GetSessionID()) && justLoaded)
        {
            justLoaded = false;
            GoOffline();
        }
        else
        {
            justLoaded = false;
            SpinningFootballManager.IncreaseSpinningFootball();
            mResult = WebServices.InitializeGame();

            mNoInternetRequest.A_Choice = GoOffline;
            mNoInternetRequest.B_Choice = Retry;

            mNoServerRequest.A_Choice = GoOffline;
            mNoServerRequest.B_Choice = Retry;
        }
    }

    private void Update()
    {
        if (mResult != null)
        {
            if (mResult.IsDone)
            {
                SpinningFootballManager.DecreaseSpinningFootball();

                if (mResult.Success)
                {

                    GoOnline();
                }
                else if (mResult.Data != null && mResult.Data.ContainsKey("Result") && mResult.Data["Result"].ToString() == "IncorrectVersionId")
                {
                    PopupManager.PolitePopup(mWrongVersionPopup);
                    GoWrongVersion();
                }
                else if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ChoicePopups.RequestPopup(mNoInternetRequest);
                }
                else
                {
                    ChoicePopups.RequestPopup(mNoServerRequest);
                }
                mResult = null;
            }
        }
    }

    void GoOnline()
    {
        WebServiceParameters.Online = true;
        Wallet.UpdateRequest();
        SupporterTitleHandler.UpdateRequest();
        PriceManager.UpdatePrices();
        MenuManager.ShowOnLoadScreen(mMainMenuID);
        ICInAppPurchase.Initialize();
        
        // Check if Facebook session is valid and log the player out if it's not.
        bool isSessionValid = false;
#if UNITY_ANDROID
        isSessionValid = FacebookAndroid.isSessionValid();
#elif UNITY_IPHONE
        isSessionValid = FacebookManager.isSessionValid();
#endif
        if(AccountHandler.IsLoggedInWithFacebook && !isSessionValid)
        {
            AccountHandler.SignInFacebook();
        }

		// If player is logged in but doesn't have a User ID, then store it.
		if(AccountHandler.IsLoggedIn && string.IsNullOrEmpty(WebServiceParameters.UserID))
		{
			WebServices.GetUserID().OnCompleteEvent += HandleUserID;
		}
    }

	private void HandleUserID (WebResult result)
	{
		if(!result.Success) return;
		
		if(result.Data.ContainsKey("UserId"))
		{
			WebServiceParameters.UserID = result.Data["UserId"].ToString();
		}
	}

    public static void GoOfflineS()
    {
        if (Local != null)
        {
            Local.GoOffline();
        }
    }

    public void GoOffline()
    {
        WebServiceParameters.Online = false;
        MenuManager.ShowOnLoadScreen(mMainMenuID);
    }

    void GoWrongVersion()
    {
    }

    public void Retry()
    {
        SpinningFootballManager.IncreaseSpinningFootball();
        mResult = WebServices.InitializeGame();
    }
}
