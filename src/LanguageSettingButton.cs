using UnityEngine;

/// <summary>
/// A language button of LanguageChoicePopup, named by its language; a press chooses that language.
/// </summary>
public class LanguageSettingButton : ButtonAction
{
	public SpriteText mLabel;
	/// <summary>
	/// Shown while this is the language in use.
	/// </summary>
	public GameObject mChosen;

	public void SetLanguage(string language)
	{
		name = language;
		mLabel.Text = language;
		gameObject.SetActive(true);
	}

	public void UpdateState(bool chosen)
	{
		mChosen.SetActive(chosen);
	}

	public void Initiate(LanguageSettingsManager manager, int index, bool chosen)
	{
		UpdateState(chosen);
	}

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if(ptr.evt == mEvent && !(ptr.targetObj != mButton))
		{
			LanguageSettingsManager.SetLanguage(name);
		}
	}
}
