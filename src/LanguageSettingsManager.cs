using UnityEngine;

/// <summary>
/// Changes the game's language; the language buttons of LanguageChoicePopup call it.
/// </summary>
public class LanguageSettingsManager : MonoBehaviour
{
	public static LanguageSettingsManager Local;

	void Awake()
	{
		Local = this;
	}

	/// <summary>
	/// Loads the language and redraws the language buttons and every text.
	/// </summary>
	public static void SetLanguage(string language)
	{
		PeldevioLanguageManager.Load(language);
		LanguageChoicePopup.Chose();
		TextGetTag.UpdateAllTexts();
		FitSpriteTextFontSize.FitAllTexts();
	}
}
