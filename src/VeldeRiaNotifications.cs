/*
 * Keeps the player's push-notification choice and brings the server subscription into line with
 * it. The choice is held in mWantNotifications and under "WantsNotification"; the state the server
 * last confirmed is held under "NotificationStatus", which only the success callbacks change. When
 * the two differ, the push token from the Android component is subscribed or unsubscribed. Static
 * members go through the mInstance set in Awake, so that object must exist first.
 */
using System;
using UnityEngine;
public class VeldeRiaNotifications : MonoBehaviour
{
	private const string WANT_NOTIFICATION_KEY = "WantsNotification";
	private const string NOTIFICATION_STATUS_KEY = "NotificationStatus";
	public PushNotificationsAndroid mAndroid;
	public PushNotificationsIOS mIOS;
	private static VeldeRiaNotifications mInstance;
	/// <summary>
	/// True until RefreshSubscriptionStatus runs in Awake.
	/// </summary>
	private static bool mWantNotifications = true;
	private static bool NotificationStatus
	{
		get
		{
			// Stored as 1 or 0; a missing key reads as false.
			return PlayerPrefs.GetInt(NOTIFICATION_STATUS_KEY, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(NOTIFICATION_STATUS_KEY, (!value) ? 0 : 1);
		}
	}
	public static bool WantNotifications
	{
		get
		{
			return VeldeRiaNotifications.mWantNotifications;
		}
		// Saves the choice, sends it as a tag, and resyncs only when logged in; otherwise a later
		// refresh does it.
		set
		{
			VeldeRiaNotifications.mWantNotifications = value;
			PlayerPrefs.SetInt("WantsNotification", (!VeldeRiaNotifications.mWantNotifications) ? 0 : 1);
			VeldeRiaNotifications.SetTag("WantsNotification", (!VeldeRiaNotifications.mWantNotifications) ? 0 : 1);
			if (AccountHandler.IsLoggedIn)
			{
				VeldeRiaNotifications.UpdateSubscriptionStatus();
			}
		}
	}
	private void Awake()
	{
		if (VeldeRiaNotifications.mInstance != null)
		{
			if (VeldeRiaNotifications.mInstance != this)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else
		{
			VeldeRiaNotifications.mInstance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			VeldeRiaNotifications.RefreshSubscriptionStatus();
		}
	}
	public static void RefreshSubscriptionStatus()
	{
		// When logged in with no saved choice, it starts from the last confirmed status and asks
		// the player, and the answer comes back through the WantNotifications setter. Otherwise it
		// reads the saved choice, and a missing key gives false.
		if (AccountHandler.IsLoggedIn && !PlayerPrefs.HasKey("WantsNotification"))
		{
			VeldeRiaNotifications.mWantNotifications = VeldeRiaNotifications.NotificationStatus;
			VeldeRiaNotifications.SendAndroidPopUp();
		}
		else
		{
			VeldeRiaNotifications.mWantNotifications = (PlayerPrefs.GetInt("WantsNotification") == 1);
		}
		// A failed request leaves the confirmed status unchanged, so the next refresh tries again.
		if (VeldeRiaNotifications.WantNotifications != VeldeRiaNotifications.NotificationStatus)
		{
			VeldeRiaNotifications.UpdateSubscriptionStatus();
		}
	}
	private static void UpdateSubscriptionStatus()
	{
		string pushToken = string.Empty;
		pushToken = VeldeRiaNotifications.mInstance.mAndroid.getPushToken();
		// Without a token nothing is sent, and the confirmed status stays as it was.
		if (string.IsNullOrEmpty(pushToken))
		{
			Debug.Log("No available push token");
		}
		else
		{
			if (VeldeRiaNotifications.mWantNotifications)
			{
				WebServices.SubscribeToNotifications(pushToken).OnCompleteEvent += new Action<WebResult>(VeldeRiaNotifications.OnSubcribed);
			}
			else
			{
				WebServices.UnsubscribeToNotifications(pushToken).OnCompleteEvent += new Action<WebResult>(VeldeRiaNotifications.OnUnsubscribed);
			}
		}
	}
	private static void OnSubcribed(WebResult result)
	{
		if (result.Success)
		{
			VeldeRiaNotifications.NotificationStatus = true;
		}
	}
	private static void OnUnsubscribed(WebResult result)
	{
		if (result.Success)
		{
			VeldeRiaNotifications.NotificationStatus = false;
		}
	}
	public static void SendAndroidPopUp()
	{
		// Button B answers yes and button A answers no.
		ChoicePopups.RequestPopup(new ChoicePopups.ChoicePopupRequest
		{
			Title = PeldevioLanguageManager.Get("POPUP_ANDROID_NOTIFICATIONS_TITLE"),
			Text = PeldevioLanguageManager.Get("POPUP_ANDROID_NOTIFICATIONS_DESC"),
			B_ButtonText = PeldevioLanguageManager.Get("BUTTON_YES"),
			B_Choice = new ChoicePopups.ChoiceDelegate(VeldeRiaNotifications.mInstance.YesPopup),
			A_ButtonText = PeldevioLanguageManager.Get("BUTTON_NO"),
			A_Choice = new ChoicePopups.ChoiceDelegate(VeldeRiaNotifications.mInstance.NoPopup)
		});
	}
	public void YesPopup()
	{
		VeldeRiaNotifications.WantNotifications = true;
	}
	/// <summary>
	/// Stores false, then shows a popup saying notifications are off.
	/// </summary>
	public void NoPopup()
	{
		VeldeRiaNotifications.WantNotifications = false;
		TextScrollPopups.RequestPopup(new TextScrollPopups.ScrollTextPopupRequest
		{
			ReturnButtonText = PeldevioLanguageManager.Get("BUTTON_OK"),
			Title = PeldevioLanguageManager.Get("POPUP_ANDROID_NOTIFICATIONS_DISABLED_TITLE"),
			Text = PeldevioLanguageManager.Get("POPUP_ANDROID_NOTIFICATIONS_DISABLED_DESC")
		});
	}
	public static void Schedule(string message, int seconds)
	{
		// Forwards to the Android component through mInstance.
		VeldeRiaNotifications.mInstance.mAndroid.scheduleLocalNotification(message, seconds);
	}
	public static void SetTag(string tagName, int tagValue)
	{
		VeldeRiaNotifications.mInstance.mAndroid.setIntTag(tagName, tagValue);
	}
	public static void SetTag(string tagName, string tagValue)
	{
		VeldeRiaNotifications.mInstance.mAndroid.setStringTag(tagName, tagValue);
	}
}
