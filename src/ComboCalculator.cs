using UnityEngine;

/// <summary>
/// Counts the run of good swipes in a shot and shows it ("x3") from two on. The count is static,
/// so a session can reset it before the gameplay scene and its display exist.
/// </summary>
public class ComboCalculator : MonoBehaviour
{
	/// <summary>
	/// A swipe result from this on is good, as the good streak of LikeServerScoreCalculator.
	/// </summary>
	public const double GoodResult = 0.6;

	public SpriteText mText;

	private static ComboCalculator Instance;
	private static int mRun;

	void Awake()
	{
		Instance = this;
		Show();
	}

	/// <summary>
	/// Clears the run; updateDisplay is false while no gameplay display exists.
	/// </summary>
	public static void Reset(bool updateDisplay)
	{
		mRun = 0;
		if(updateDisplay)
		{
			Instance.Show();
		}
	}

	public static void AddResult(double result)
	{
		mRun = (result >= GoodResult) ? mRun + 1 : 0;
		Instance.Show();
	}

	void Show()
	{
		mText.Text = (mRun > 1) ? "x" + mRun : string.Empty;
	}
}
