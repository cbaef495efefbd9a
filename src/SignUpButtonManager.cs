/*
 * While enabled, decides at once and then every five seconds which one of three buttons to show:
 * profile when online and logged in, sign-up when online but logged out, go-online when offline.
 */
using UnityEngine;

public class SignUpButtonManager : MonoBehaviour {

    public GameObject SignUpButton;
    public GameObject ProfileButton;
    public GameObject GoOnlineButton;

    void OnEnable()
    {
        InvokeRepeating("UpdateButtons", 0, 5);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateButtons");
    }

    public void UpdateButtons()
    {
        // All three are hidden first, so exactly one ends up active.
        SignUpButton.SetActive(false);
        ProfileButton.SetActive(false);
        GoOnlineButton.SetActive(false);

        if (WebServiceParameters.Online)
        {
            if (AccountHandler.IsLoggedIn)
            {
                ProfileButton.SetActive(true);
            }
            else
            {
                SignUpButton.SetActive(true);
            }
        }
        else
        {
            GoOnlineButton.SetActive(true);
        }
    }
}
