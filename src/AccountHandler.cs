/// <summary>
/// Keeps the signed-in account state in memory and PlayerPrefs and sends sign-in, sign-up, link and
/// profile requests.
/// </summary>
public static class AccountHandler
{
	private static string mFacebookToken;
	private static string mMergeEmail;

	// Account Information
	private static string mTokenID = string.Empty;
	private static string mDisplayName = string.Empty;
	private static int mIsLoggedInWithFacebook = -1;
	private static string mPotentialDisplayName = string.Empty;

	private static event System.Action OnLoggedIn;

    public static string TokenID {
        get{
			// An empty cache reloads from prefs, so a signed-out empty value is read from storage
			// on every access.
			if(mTokenID == string.Empty)
				mTokenID = UnityEngine.PlayerPrefs.GetString("AccountTokenID", string.Empty);
			return mTokenID;
		} 
		private set{
			mTokenID = value;
			UnityEngine.PlayerPrefs.SetString("AccountTokenID", mTokenID);
		}
	}
	public static string DisplayName {
        get{
			if(mDisplayName == string.Empty)
				mDisplayName = UnityEngine.PlayerPrefs.GetString("AccountDisplayName", string.Empty);
			return mDisplayName;
		} 
		private set{
			mDisplayName = value;
			UnityEngine.PlayerPrefs.SetString("AccountDisplayName", mDisplayName);
		}
	}
	public static bool IsLoggedInWithFacebook {
		get
		{
			// -1 means not yet read from prefs; stored values are 0 or 1.
			if(mIsLoggedInWithFacebook == -1)
				mIsLoggedInWithFacebook = UnityEngine.PlayerPrefs.GetInt("AccountFBLoggedIn", 0);
			return mIsLoggedInWithFacebook > 0;
		}
		private set
		{
			mIsLoggedInWithFacebook = value ? 1 : 0;
			UnityEngine.PlayerPrefs.SetInt("AccountFBLoggedIn", mIsLoggedInWithFacebook);
		}
	}
    public static bool IsLoggedIn {
        get {
			return !string.IsNullOrEmpty(AccountHandler.TokenID);
		}
	}

	// Interface
	public static void SignIn(string email, string password) {
		if(!CanSendRequest(email, password))
			return;
		WebServices.SignIn(email, password).OnCompleteEvent += OnSignIn;
	}

	public static void SignUp(string email, string password, string displayName) {
		if(!CanSendRequest(email, password, displayName))
			return;
		// Kept for HandleCommon in case the server response omits DisplayName.
		mPotentialDisplayName = displayName;
		WebServices.CreateUser(email, password, displayName).OnCompleteEvent += OnSignUp;
	}

	public static void SignInFacebook()
	{
		if(!CanSendRequest())
			return;
		AccountFacebook.AcquireToken(OnFacebookTokenSignIn);
	}

	public static void SignUpFacebook()
	{
		if(!CanSendRequest())
			return;
		AccountFacebook.AcquireToken(OnFacebookTokenSignUp);
	}

	public static void MergeAccounts(string email, string password){
		if(!CanSendRequest())
			return;
		// Uses the token saved by the last Facebook attempt; this is set only when a Facebook
		// sign-in or sign-up already got one.
		WebServices.LinkAccountToFacebook(email, password, mFacebookToken).OnCompleteEvent += OnMerge;
	}
	
	public static void UpdateFacebookInfo(){
		if(!CanSendRequest())
			return;
		AccountFacebook.AcquireToken(OnFacebookChangeInfo);
	}

	public static void ChangeAccountInfo(string currentPassword, string newDisplayName = null, string newEmail = null, string newPassword = null)
	{
		if(!CanSendRequest())
			return;
		WebServices.ChangeAccountInfo(currentPassword, newDisplayName, newEmail, newPassword).OnCompleteEvent += OnChangeAccountInfo;
	}

	public static void SignOut()
	{
		TokenID = string.Empty;
		DisplayName = string.Empty;
		IsLoggedInWithFacebook = false;
		// Wipes all prefs, not just account keys, including saved credits and cached language
		// versions.
		UnityEngine.PlayerPrefs.DeleteAll();
	}

	// Callbacks
	private static void OnSignIn(WebResult result){

		// Must run before the success check so the spinner count drops and the account data is
		// stored before LoggedIn.
		HandleCommon(result, true);
		if(result.Success == false){
			HandleError(result.Error);
		} else {
			TextScrollPopups.LaunchSmallPopup("POPUP_SIGNED_IN_SUCCESSFULLY_DESC");
			LoggedIn();
		}
	}

	private static void OnSignUp(WebResult result){

		HandleCommon(result, true);
		if(result.Success == false){
			HandleError(result.Error);
		} else {
			// Welcome reward only when the new account's credit balance is exactly 500.
			if(Wallet.Credits == 500)
				WelcomeReward.GiveReward(500);
			PlayGlow.SetGlowState(true);
			TextScrollPopups.LaunchSmallPopup("POPUP_SIGN_UP_SUCCESSFUL_DESC");
			LoggedIn();
		}
	}

	private static void OnSignInFacebook(WebResult result){

		HandleCommon(result, true);
		if(result.Success == false){
			HandleFBSignInError(result);
		} else {
			IsLoggedInWithFacebook = true;
			TextScrollPopups.LaunchSmallPopup("POPUP_SIGNED_IN_SUCCESSFULLY_DESC");
			LoggedIn();
		}
	}

	private static void OnSignUpFacebook(WebResult result){

		HandleCommon(result, true);
		if(result.Success == false){
			HandleFBSignUpError(result);
		} else {
			IsLoggedInWithFacebook = true;
			if(Wallet.Credits == 500)
				WelcomeReward.GiveReward(500);
			PlayGlow.SetGlowState(true);
			TextScrollPopups.LaunchSmallPopup("POPUP_SIGN_UP_SUCCESSFUL_DESC");
			LoggedIn();
		}
	}

	private static void OnMerge(WebResult result){

		HandleCommon(result, true);
		if(result.Success == false){
			HandleError(result.Error);
		} else {
			LoggedIn();
		}
	}

	private static void OnFBInfoUpdate(WebResult result){

		HandleCommon(result, false);
		if(result.Success == false){
			HandleError(result.Error);
		} else {
			// Account information should in theory now have been updated. No extra work is needed.
		}
	}

	private static void OnChangeAccountInfo(WebResult result){

		HandleCommon(result, false);
		if(result.Success == false){
			HandleError(result.Error);
		} else {
			TextScrollPopups.LaunchSmallPopup("POPUP_ACCOUNT_CHANGED_SUCCESS_DESC", true);
			MenuManager.GoToMenuScreen("_02MainMenu");
		}
	}

	private static void OnFacebookTokenSignIn(string accessToken){
		
		if(!string.IsNullOrEmpty(accessToken)){
			mFacebookToken = accessToken;
			WebServices.SignInWithFacebook(accessToken).OnCompleteEvent += OnSignInFacebook;	
		} else {
			// Not logged in or not giving us permissions? this should basically never invoke since errors are handled earlier. Just in case something weird happens.
			HandleError("FBNotLoggedIn");
		}
	}
	
	private static void OnFacebookTokenSignUp(string accessToken){
		
		if(!string.IsNullOrEmpty(accessToken)){
			mFacebookToken = accessToken;
			WebServices.CreateUserFacebook(accessToken).OnCompleteEvent += OnSignUpFacebook;	
		} else {
			// Not logged in or not giving us permissions? this should basically never invoke since errors are handled earlier. Just in case something weird happens.
			HandleError("FBNotLoggedIn");
		}
	}

	private static void OnFacebookChangeInfo(string accessToken){

		if(!string.IsNullOrEmpty(accessToken)){
			mFacebookToken = accessToken;
			WebServices.ChangeAccountInfoFacebook(accessToken).OnCompleteEvent += OnFBInfoUpdate;	
		} else {
			// Not logged in or not giving us permissions? this should basically never invoke since errors are handled earlier. Just in case something weird happens.
			HandleError("FBNotLoggedIn");
		}
	}

	private static void HandleFBSignInError(WebResult result) {
		// A Facebook sign-in the server does not recognize turns into a Facebook sign-up.
		if(result.Error == "IncorrectCredentials")
			AccountFacebook.AcquireToken(OnFacebookTokenSignUp);
		else
			HandleError(result.Error);
	}

	private static void HandleFBSignUpError(WebResult result) {  
		// The email is already registered without Facebook: offer to link. Choosing link opens
		// sign-in with the email prefilled.
		if(result.Error == "EmailExists")
		{
			// This request ends here, with no HandleError to balance its spinner count.
			SpinningFootballManager.DecreaseSpinningFootball();
			if (result.Data.ContainsKey("Email"))
				mMergeEmail = result.Data["Email"].ToString();

			ChoicePopups.ChoicePopupRequest request = new ChoicePopups.ChoicePopupRequest();
			request.A_Choice = null;
			request.B_Choice = LinkAccounts;
			request.Title = "MERGE_ACCOUNTS_TITLE";
			request.Text = "MERGE_ACCOUNTS_TEXT";
            request.UseTags = true;
            request.UseSymbols = true;
			ChoicePopups.RequestPopup(request);
		} 
		else if(result.Error == "UserExists")
			AccountFacebook.AcquireToken(OnFacebookTokenSignIn);
		else
			HandleError(result.Error);
	}

	private static void LinkAccounts()
	{
		GUISignInManager.EnterToLink(mMergeEmail);
	}

	/// <summary>
	/// Every request passes through here and the spinner count goes up: empty values or no network
	/// end the request with an error, whose HandleError lowers it again. Each success here must be
	/// matched by one successful HandleCommon or one HandleError.
	/// </summary>
	private static bool CanSendRequest(params string[] data)
	{
		SpinningFootballManager.IncreaseSpinningFootball();

		foreach(string value in data)
		{
			if(string.IsNullOrEmpty(value))
			{
				HandleError("EmptyData");
				return false;
			}
		}

		if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
		{
			HandleError("NoInternet");
			return false;
		}

		return true;
	}

	private static void HandleCommon(WebResult result, bool does_initialization) {
		// A sign-up's name stands for this answer alone.
		string potentialDisplayName = mPotentialDisplayName;
		mPotentialDisplayName = string.Empty;

		// On failure the HandleError that follows, or the request sent in its place, balances the
		// increase from CanSendRequest.
		if(result.Success == false) {
			return;
		}
		SpinningFootballManager.DecreaseSpinningFootball();
		if(result.Data.ContainsKey("TokenId")) {
			// Casts throw if the server sends a non-string value.
			TokenID = (string)result.Data["TokenId"];
		}
		if(result.Data.ContainsKey("DisplayName")) {
			DisplayName = (string)result.Data["DisplayName"];
		} else if(!string.IsNullOrEmpty(potentialDisplayName))
			DisplayName = potentialDisplayName;


		if(result.Data.ContainsKey("SupporterTitleScore"))
			SupporterTitleHandler.UpdateScore(double.Parse(result.Data["SupporterTitleScore"].ToString()));
		else
			SupporterTitleHandler.UpdateRequest();

		// First, update this one
		if(result.Data.ContainsKey("Points"))
			Wallet.SetPoints(int.Parse(result.Data["Points"].ToString()));

		// Then update this one. If we have credits, just use that. Otherwise, call an update (also updates points)
		if(result.Data.ContainsKey("Credits"))
			Wallet.SetCredits(int.Parse(result.Data["Credits"].ToString()));
		else
			Wallet.UpdateRequest();

		// Only sign-in, sign-up and merge set this; profile edits skip the store and subscription
		// setup.
		if(does_initialization == true)
		{
			VeldeRiaNotifications.RefreshSubscriptionStatus();
			ICInAppPurchase.Initialize();
			
			PriceManager.UpdatePrices();
		}




	}

	private static void LoggedIn()
	{
		if(OnLoggedIn != null)
		{
			OnLoggedIn();
			// Listeners fire once and are then cleared.
			OnLoggedIn = null;
		}
		ChallengeUpdater.ForceUpdateAllOnNextCheck();
        MenuManager.GoToMenuScreen("_02MainMenu");
	}

	// ERROR
	public static void HandleError(string error)
	{
		// Ends a request that CanSendRequest counted, sent or not.
		SpinningFootballManager.DecreaseSpinningFootball();

		switch(error)
		{
		// DEFAULT ERRORS
			case "NoInternet":
				TextScrollPopups.LaunchSmallPopup("POPUP_NO_INTERNET_DESC", true);
				break;
			case "FBLoginFailed":
				TextScrollPopups.LaunchSmallPopup("POPUP_FACEBOOK_NOT_LOGGED_IN_DESC", true);
				break;
			// Not registered error. Self defined. Message to user: Log in to FB first, then use app!
			case "FBNotLoggedIn":
				TextScrollPopups.LaunchSmallPopup("POPUP_FACEBOOK_NOT_LOGGED_IN_DESC", true);
				break;
			case "UserExists":
				TextScrollPopups.LaunchSmallPopup("POPUP_DUPLICATE_E-MAIL_DESC", true);
				break;
			case "EmailAddressInUse":
				TextScrollPopups.LaunchSmallPopup("POPUP_DUPLICATE_E-MAIL_DESC", true);
				break;
			case "FBNoAuthorization":
				TextScrollPopups.LaunchSmallPopup("POPUP_NO_AUTHORIZATION_DESC", true);
				break;
			case "SignInFail":
				TextScrollPopups.LaunchSmallPopup("POPUP_SIGN_IN_FAIL_DESC", true);
				break;
			case "IncorrectCredentials":
				TextScrollPopups.LaunchSmallPopup("POPUP_INVALID_USER_INFO_DESC", true);
				break;
			case "IncorrectPassword":
				TextScrollPopups.LaunchSmallPopup("POPUP_INCORRECT_PASSWORD_DESC", true);
				break;
			case "EmptyData":
				// Nothing, this should never invoke since the code stops sending anything if something is empty
				break;
		// EITHER NETWORK WAS BAD OR UNKNOWN ERROR
			default:
				// Unknown error codes are shown as the popup key directly.
				TextScrollPopups.LaunchSmallPopup(error, true);
				break;
		}
	}
}
