using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One per scene. Polite popups wait while an open popup has a higher importance and are shown
/// highest first once none does. A waiting popup stays active under an inactive holder, so its
/// caller sees it taken and keeps the next request back; closing it before its turn drops it.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager Instance;

	public Popup mNotification;
	public SpriteText mNotificationText;

	private List<Popup> mWaiting = new List<Popup>();
	private List<Popup> mShown = new List<Popup>();
	private Dictionary<Popup, Transform> mHomes = new Dictionary<Popup, Transform>();
	private GameObject mHolder;

	void Awake()
	{
		Instance = this;
		mHolder = new GameObject("WaitingPopups");
		mHolder.transform.parent = transform;
		mHolder.SetActive(false);
	}

	public static void ViewPopup(Popup popup)
	{
		Instance.Show(popup, 0);
	}

	public static void PolitePopup(Popup popup)
	{
		PolitePopup(popup, 0);
	}

	public static void PolitePopup(Popup popup, int importance)
	{
		if(Instance.HighestOpen() > importance)
		{
			// Kept highest first; equal importance waits in request order.
			Instance.mWaiting.Remove(popup);
			popup.mImportance = importance;
			int i = 0;
			while(i < Instance.mWaiting.Count && Instance.mWaiting[i].mImportance >= importance)
				i++;
			Instance.mWaiting.Insert(i, popup);
			Instance.mHomes.TryAdd(popup, popup.transform.parent);
			popup.transform.parent = Instance.mHolder.transform;
			popup.gameObject.SetActive(true);
			return;
		}
		Instance.Show(popup, importance);
	}

	/// <summary>
	/// Shows the scene's notification popup with the text and hides it after the time.
	/// </summary>
	public static void SendNotification(string text, float seconds)
	{
		if(Instance == null)
			return;
		Instance.Show(Instance.mNotification, 0);
		Instance.mNotificationText.Text = text;
		Instance.CancelInvoke("HideNotification");
		Instance.Invoke("HideNotification", seconds);
	}

	void HideNotification()
	{
		mNotification.Deactivate();
	}

	/// <summary>
	/// Shows the waiting popups, highest importance first, while no open popup outranks them.
	/// </summary>
	public static void ShowWaiting()
	{
		if(Instance == null)
			return;
		List<Popup> waiting = Instance.mWaiting;
		foreach(Popup closed in waiting.FindAll(p => !p.gameObject.activeSelf))
			Instance.GoHome(closed);
		while(waiting.Count > 0 && Instance.HighestOpen() <= waiting[0].mImportance)
		{
			Popup popup = waiting[0];
			Instance.Show(popup, popup.mImportance);
		}
	}

	private void GoHome(Popup popup)
	{
		mWaiting.Remove(popup);
		if(mHomes.Remove(popup, out Transform home))
			popup.transform.parent = home;
	}

	private void Show(Popup popup, int importance)
	{
		GoHome(popup);
		popup.mImportance = importance;
		if(!mShown.Contains(popup))
			mShown.Add(popup);
		popup.gameObject.SetActive(true);
		// The first activation wakes the popup, and its Awake hides it again.
		popup.gameObject.SetActive(true);
	}

	private int HighestOpen()
	{
		int highest = int.MinValue;
		mShown.RemoveAll(p => p == null);
		foreach(Popup p in mShown)
			if(p.gameObject.activeInHierarchy && p.mImportance > highest)
				highest = p.mImportance;
		return highest;
	}
}
