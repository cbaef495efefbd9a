using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class ChangeAccountSettingsManager : MonoBehaviour
{
    public TextScrollPopups.ScrollTextPopupRequest mNameTooShort;
    public TextScrollPopups.ScrollTextPopupRequest mWrongEmailFormat;
    public TextScrollPopups.ScrollTextPopupRequest mNewPasswordTooShort;
    public TextScrollPopups.ScrollTextPopupRequest mSameEmailAsOtherPlayer;
    public TextScrollPopups.ScrollTextPopupRequest mIncorrectPassword;
    public TextScrollPopups.ScrollTextPopupRequest mSuccess;

    public UITextField mDNameField;
    public UITextField mEmailField;

    public UITextField mDisplayNameText;
    public UITextField mEmailText;
    public UITextField mNewPasswordText;
    public UITextField mPasswordText;
    public GameObject mGoSignIn;
    public GameObject mSpinningFootBall;

    public GameObject mChangeAccountSettingsMenu;
    public GameObject mSignedInWithFacebook;

    public BTButton mAcceptButton;

    string mInitialDisplayName = string.Empty;
    string mInitialEmail = string.Empty;
    WebResult mResult;

    /// <summary>
    /// Pending account-info request polled by Update; it is set back to null once handled, so null
    /// means nothing is in flight.
    /// </summary>
    WebResult mEmailResult;

    void OnEnable()
    {
        // Shows the cached name until the account request returns.
        mInitialDisplayName = AccountHandler.DisplayName;
        mNewPasswordText.Text = string.Empty;
        mPasswordText.Text = string.Empty;
        if (!AccountHandler.IsLoggedIn)
        {
            // Each branch swaps the visible panel on a tiny Invoke delay, so the switch runs after
            // OnEnable returns rather than inside it.
            Invoke("SignInPlease", 0.000001f);
        }
        else if (AccountHandler.IsLoggedInWithFacebook)
        {
            Invoke("SignedFacebook", 0.000001f);
        }
        else
        {
            Invoke("GetEmail", 0.000001f);
        }
    }

    void GetEmail()
    {
        mGoSignIn.SetActive(false);
        mChangeAccountSettingsMenu.SetActive(false);
        mSignedInWithFacebook.SetActive(false);
        mSpinningFootBall.SetActive(true);

        mEmailResult = WebServices.GetAccountInfo();
    }

    void SignInPlease()
    {
        mSpinningFootBall.SetActive(false);
        mChangeAccountSettingsMenu.SetActive(false);
        mSignedInWithFacebook.SetActive(false);
        mGoSignIn.SetActive(true);
    }

    void SignedFacebook()
    {
        mGoSignIn.SetActive(false);
        mChangeAccountSettingsMenu.SetActive(false);
        mSpinningFootBall.SetActive(false);
        mSignedInWithFacebook.SetActive(true);
    }

    /// <summary>
    /// Fills the form fields with the loaded values. Update calls it 0.1 s after activating the
    /// settings menu.
    /// </summary>
    void InsertNameAndEmail()
    {
        mDNameField.Text = mInitialDisplayName;
        mEmailField.Text = mInitialEmail;
    }

    public void ChangeSettings()
    {
        // With no network the user is sent to the splash screen and nothing is sent.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MenuManager.GoToMenuScreen("_01Splash");
            return;
        }

        if (ValidateInfo())
        {
            // The current password is always sent. Each other argument is null unless it changed,
            // e.g. an email equal to the loaded one goes as null, and an empty new password goes
            // as null.
            AccountHandler.ChangeAccountInfo(
                mPasswordText.Text,
                mDisplayNameText.Text != mInitialDisplayName ? mDisplayNameText.Text : null,
                mEmailText.Text != mInitialEmail ? mEmailText.Text : null,
                mNewPasswordText.Text.Length > 0 ? mNewPasswordText.Text : null);
        }

        // The accept button is reset whether or not validation passed.
        mAcceptButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    /// <summary>
    /// Stops at the first failing rule and shows its popup. A name of "abc" (3) fails, and a new
    /// password of "12345" (5) fails while an empty one passes.
    /// </summary>
    bool ValidateInfo()
    {
        if (mDisplayNameText.Text.Length < 4)
        {
            TextScrollPopups.RequestPopup(mNameTooShort);
            return false;
        }

        if (!IsValidEmail(mEmailText.Text))
        {
            TextScrollPopups.RequestPopup(mWrongEmailFormat);
            return false;
        }

        if (mNewPasswordText.Text.Length > 0 && mNewPasswordText.Text.Length <= 5)
        {
            TextScrollPopups.RequestPopup(mNewPasswordTooShort);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false for null or empty input. The text after the first '@' is converted to its
    /// ASCII form by DomainMapper. If that conversion throws, the check fails. Otherwise the
    /// address must match a dotted local part, then either dotted labels ending in 2 to 4 letters
    /// or four dot-separated groups of 1 to 3 digits.
    /// </summary>
    public bool IsValidEmail(string strIn)
    {
        invalid = false;
        if (String.IsNullOrEmpty(strIn))
            return false;

        strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);
        if (invalid)
            return false;

        return Regex.IsMatch(strIn,
               @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*"
               + @"@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))\z",
                      RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Set by DomainMapper during the Regex.Replace call and reset at the start of each
    /// IsValidEmail.
    /// </summary>
    bool invalid = false;

    /// <summary>
    /// Group 1 is the '@' and group 2 the rest of the address. If IdnMapping.GetAscii throws
    /// ArgumentException, the flag is raised instead and the domain text is returned unchanged.
    /// </summary>
    private string DomainMapper(Match match)
    {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();

        string domainName = match.Groups[2].Value;
        try
        {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            invalid = true;
        }
        return match.Groups[1].Value + domainName;
    }

    void Update()
    {
        if (mEmailResult == null) { return; }

        if (!mEmailResult.IsDone) { return; }

        // On failure the request is dropped. While still logged in, GetEmail starts a new one at
        // once, so failures keep retrying.
        if (!mEmailResult.Success)
        {
            mEmailResult = null;
            if (!AccountHandler.IsLoggedIn)
            {
                SignInPlease();
            }
            else
            {
                GetEmail();
            }
        }
        else
        {
            // Missing keys fall back to empty strings, so the comparisons in ChangeSettings still
            // work.
            mInitialDisplayName = mEmailResult.Data.ContainsKey("DisplayName") ? (string)mEmailResult.Data["DisplayName"] : string.Empty;
            mInitialEmail = mEmailResult.Data.ContainsKey("Email") ? (string)mEmailResult.Data["Email"] : string.Empty;

            mGoSignIn.SetActive(false);
            mSpinningFootBall.SetActive(false);
            mChangeAccountSettingsMenu.SetActive(true);
            Invoke("InsertNameAndEmail", 0.1f);
            mEmailResult = null;
        }
    }
}
