/*
 * Runs the sign-in screen. EnterToLink stores an email in a static field and opens this screen.
 * OnEnable consumes that email, and the sign-in press then merges accounts instead of signing in.
 */
using UnityEngine;

public class GUISignInManager : MonoBehaviour
{
    public SpriteText mEmailText;
    public SpriteText mPasswordText;
    public BTButton mFacebookButton;

    bool mMerging = false;

    void OnEnable()
    {
        // The stored email is read once and cleared, so a later visit opens in normal sign-in
        // mode.
        mMerging = !string.IsNullOrEmpty(mMergeEmail);
        if (mMerging)
        {
            mEmailText.Text = mMergeEmail;
            mMergeEmail = null;
        }
    }

    public void PressSignIn()
    {
        // Does nothing unless both email and password are non-empty.
        if (mEmailText.Text.Length <= 0
            || mPasswordText.Text.Length <= 0)
            return;

        if (mMerging == true)
        {
            AccountHandler.MergeAccounts(mEmailText.text, mPasswordText.text);
        }
        else
        {
            AccountHandler.SignIn(mEmailText.Text, mPasswordText.Text);
        }
    }

    public void PressFacebookSignIn()
    {
        AccountHandler.SignInFacebook();
        mFacebookButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    static string mMergeEmail;
    public static void EnterToLink(string email)
    {
        mMergeEmail = email;
        MenuManager.GoToMenuScreen("_12SignIn");
    }
}
