using UnityEngine;

/// <summary>
/// A popup is open while its object is active. PopupManager opens it; Deactivate closes it.
/// </summary>
public class Popup : MonoBehaviour
{
	/// <summary>
	/// Importance the popup was opened with; PopupManager holds back lower ones while it is open.
	/// </summary>
	[System.NonSerialized]
	public int mImportance;

	/// <summary>
	/// Popups start hidden.
	/// </summary>
	public virtual void Awake()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the popup and lets PopupManager show what waits.
	/// </summary>
	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
		PopupManager.ShowWaiting();
	}
}
