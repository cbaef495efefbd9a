using UnityEngine;

/// <summary>
/// The settings screen. Its list items are the GameplayQualityLevel values in order; the selected
/// one sets the effect and resolution quality.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	private static SettingsManager Local;

	public UIScrollList mQualityList;
	/// <summary>
	/// Shown while the gameplay tutorial is on.
	/// </summary>
	public GameObject mTutorialOn;

	void Awake()
	{
		Local = this;
	}

	void OnEnable()
	{
		UpdateList();
		mTutorialOn.SetActive(GameplayTutorial.TutorialEnabled);
	}

	public static void SetSelectedItem(int index)
	{
		GameplayQualityLevel level = (GameplayQualityLevel)Mathf.Clamp(index, (int)GameplayQualityLevel.Low, (int)GameplayQualityLevel.High);
		GameplayQuality.EffectQuality = level;
		GameplayQuality.ResolutionQuality = level;
	}

	/// <summary>
	/// Scrolls the list to the selected quality.
	/// </summary>
	public static void UpdateList()
	{
		Local.mQualityList.ScrollToItem((int)GameplayQuality.EffectQuality, 0.2f);
	}

	/// <summary>
	/// Target of the tutorial on/off button.
	/// </summary>
	public void ToggleTutorial()
	{
		GameplayTutorial.TutorialEnabled = !GameplayTutorial.TutorialEnabled;
		mTutorialOn.SetActive(GameplayTutorial.TutorialEnabled);
	}
}
