using UnityEngine;

/// <summary>
/// Shows a random hint on the score summary between shots: one box in a challenge, another in
/// practice.
/// </summary>
public class HintController : MonoBehaviour
{
	private static HintController Local;

	public SpriteText mChallengeHint;
	public SpriteText mPracticeHint;

	void Awake()
	{
		Local = this;
	}

	public static void ShowHint(bool isChallenge)
	{
		SpriteText shown = isChallenge ? Local.mChallengeHint : Local.mPracticeHint;
		Hide();
		shown.Text = PeldevioLanguageManager.GetRandomHint();
		shown.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		Local.mChallengeHint.gameObject.SetActive(false);
		Local.mPracticeHint.gameObject.SetActive(false);
	}
}
