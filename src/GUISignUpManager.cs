/*
 * Runs the sign-up screen. The sign-up buttons stay disabled until the terms checkmark is ticked,
 * and it is cleared on every enable. PressSignUp checks the display name, the email retype, the
 * email format and the password length. The first failure shows a localized small popup and stops
 * the request.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.Text.RegularExpressions;

public class GUISignUpManager : MonoBehaviour
{
    public SpriteText mDisplayNameText;
    public SpriteText mEmailText;
    public SpriteText mRetypeEmailText;
    public SpriteText mPasswordText;
    public BTButton[] mSignUpButtons;
    public BTButton mFacebookButton;
    public GameObject mTermsCheck;

    // Use this for initialization
    void OnEnable()
    {
        // Each time the screen opens, the terms are unticked and every sign-up button is disabled.
        SetTermState(false);
    }

    public void PressSignUp()
    {
        if (ValidateInfo())
        {
            AccountHandler.SignUp(mEmailText.Text, mPasswordText.Text, mDisplayNameText.Text);
        }
    }

    public void PressFacebookSignUp()
    {
        AccountHandler.SignUpFacebook();
        mFacebookButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    public void PressTerms()
    {
        // The checkmark object's active state is the stored value that gets toggled.
        SetTermState(!mTermsCheck.activeSelf);
    }

    /// <summary>
    /// The checkmark and all entries in mSignUpButtons are kept in step, NORMAL when ticked and
    /// DISABLED otherwise.
    /// </summary>
    void SetTermState(bool state)
    {
        mTermsCheck.SetActive(state);
        for (int i = 0; i < mSignUpButtons.Length; i++)
        {
            mSignUpButtons[i].SetControlState(state ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
        }
    }

    bool ValidateInfo()
    {
        // Needs at least 4 characters, e.g. "abc" fails and "abcd" passes.
        if (mDisplayNameText.Text.Length <= 3)
        {
            TextScrollPopups.LaunchSmallPopup("POPUP_NAME_TOO_SHORT_DESC", true);
            return false;
        }

        if (mEmailText.Text != mRetypeEmailText.Text)
        {
            TextScrollPopups.LaunchSmallPopup("POPUP_E-MAIL_MISMATCH_DESC", true);
            return false;
        }

        if (!IsValidEmail(mEmailText.Text))
        {
            TextScrollPopups.LaunchSmallPopup("POPUP_WRONG_E-MAIL_FORMAT_DESC", true);
            return false;
        }

        // Needs at least 6 characters, e.g. "12345" fails.
        if (mPasswordText.Text.Length <= 5)
        {
            TextScrollPopups.LaunchSmallPopup("POPUP_PASSWORD_TOO_SHORT_DESC", true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false for null or empty input. The domain after the first '@' is converted to ASCII
    /// by DomainMapper, and a conversion error fails the check. The address is then matched against
    /// a dotted local part and a domain ending in 2 to 4 letters, or four numeric groups.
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
    /// Raised by DomainMapper inside Regex.Replace and reset at the start of each IsValidEmail.
    /// </summary>
    bool invalid = false;

    /// <summary>
    /// Group 1 is the '@' and group 2 the domain. An ArgumentException from GetAscii raises the
    /// flag instead of propagating, and the unconverted text is returned.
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
}
