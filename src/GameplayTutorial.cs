/*
 * Shows a tutorial object and calls back when it is dismissed, or calls back at once when the
 * stored setting turns it off.
 */
using System;
using UnityEngine;

public class GameplayTutorial : MonoBehaviour
{
	public Animation mAnimation;

	private GameObject mGO;

	private static bool mTutorialEnabled = true;

	private bool mPrevDown;

	private Action mDoneAction;

	/// <summary>
	/// Reads the stored preference with a default of 1, so the tutorial is on until it is set
	/// false; the setter writes both the field and the preference.
	/// </summary>
	public static bool TutorialEnabled
	{
		get
		{
			return PlayerPrefs.GetInt("ShowTutorial", 1) > 0;
		}
		set
		{
			GameplayTutorial.mTutorialEnabled = value;
			PlayerPrefs.SetInt("ShowTutorial", (!GameplayTutorial.mTutorialEnabled) ? 0 : 1);
		}
	}

	public void Begin(Action doneAction)
	{
		if (!GameplayTutorial.TutorialEnabled)
		{
			this.SetState(false);
			doneAction.DynamicInvoke(new object[0]);
			this.mDoneAction = null;
		}
		else
		{
			// Callbacks from repeated Begin calls accumulate, and all of them run at the next
			// Done.
			this.mDoneAction = (Action)Delegate.Combine(this.mDoneAction, doneAction);
			this.SetState(true);
		}
	}

	public void SetState(bool state)
	{
		if (this.mGO == null)
		{
			this.mGO = base.gameObject;
		}
		this.mGO.SetActive(state);
		if (this.mAnimation != null)
		{
			if (state)
			{
				this.mAnimation.Play();
			}
			else
			{
				this.mAnimation.Stop();
			}
		}
	}

	public void Done()
	{
		this.SetState(false);
		if (this.mDoneAction != null)
		{
			this.mDoneAction.DynamicInvoke(new object[0]);
		}
		this.mDoneAction = null;
	}
}
