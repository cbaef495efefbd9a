/*
 * Shows a shared spinning-football popup while any code has a request open, using a static request
 * count. Update moves through three states: it shows the popup when requests exist, deactivates it
 * when the count falls to zero, and waits until the popup object is inactive before it can be
 * shown again.
 */
using UnityEngine;
public class SpinningFootballManager : MonoBehaviour
{
	private enum Activenum
	{
		NOT_ACTIVE,
		ACTIVE,
		DEACTIVATING
	}
	public SpriteText mHintText;
	public Popup mSpinningFootball;
	private SpinningFootballManager.Activenum mState;
	/// <summary>
	/// Shared by all instances. It is reset on every scene load and by DisableSpinningFootball, and
	/// Decrease stops it at zero so extra calls can't push it negative.
	/// </summary>
	private static int mDesiredFootballs = 0;
	public static bool IsActive
	{
		get
		{
			// Reports whether requests are open, not whether the popup is visible.
			return SpinningFootballManager.mDesiredFootballs != 0;
		}
	}
	private void OnLevelWasLoaded(int level)
	{
		SpinningFootballManager.mDesiredFootballs = 0;
	}
	public static void IncreaseSpinningFootball()
	{
		SpinningFootballManager.mDesiredFootballs++;
	}
	public static void DecreaseSpinningFootball()
	{
		SpinningFootballManager.mDesiredFootballs--;
		if (SpinningFootballManager.mDesiredFootballs < 0)
		{
			SpinningFootballManager.mDesiredFootballs = 0;
		}
	}
	public static void DisableSpinningFootball()
	{
		SpinningFootballManager.mDesiredFootballs = 0;
	}
	private void Update()
	{
		if (!this.mSpinningFootball.gameObject.activeSelf && SpinningFootballManager.mDesiredFootballs > 0 && this.mState == SpinningFootballManager.Activenum.NOT_ACTIVE)
		{
			PopupManager.PolitePopup(this.mSpinningFootball, 0);
			// The hint is refreshed only when the count is exactly 1; two Increase calls before
			// this runs leave the count at 2 and keep the old hint.
			if (this.mHintText != null && SpinningFootballManager.mDesiredFootballs == 1)
			{
				this.mHintText.Text = PeldevioLanguageManager.GetRandomHint();
			}
			this.mState = SpinningFootballManager.Activenum.ACTIVE;
		}
		else
		{
			if (this.mSpinningFootball.gameObject.activeSelf && SpinningFootballManager.mDesiredFootballs <= 0 && this.mState == SpinningFootballManager.Activenum.ACTIVE)
			{
				this.mSpinningFootball.Deactivate();
				this.mState = SpinningFootballManager.Activenum.DEACTIVATING;
			}
		}
		// New requests made while deactivating are held back until this reset, and are then shown
		// on a later frame.
		if (this.mState == SpinningFootballManager.Activenum.DEACTIVATING && !this.mSpinningFootball.gameObject.activeSelf)
		{
			this.mState = SpinningFootballManager.Activenum.NOT_ACTIVE;
		}
	}
}
