using UnityEngine;

/// <summary>
/// Shows the rating of each swipe and sends a supporter token from the judged arrow on good ones;
/// tokens that reach the target count as the set's gathered supporter points.
/// </summary>
public class FeedbackHandler : MonoBehaviour
{
	/// <summary>
	/// One child per ResultRating, in the enum's order.
	/// </summary>
	public IndicateIndex mRatings;
	public SupporterTokenFeedback[] mTokens;
	public Transform mTokenTarget;

	private static FeedbackHandler Instance;

	public static int GatheredPoints { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Starts a set: no points gathered and no rating shown.
	/// </summary>
	public static void Reset()
	{
		GatheredPoints = 0;
		Instance.mRatings.Indicate(-1);
	}

	public static void IncreaseCrowdPoints(int points)
	{
		GatheredPoints += points;
	}

	/// <summary>
	/// The 0..1 result is split evenly over the ratings, e.g. 0.5 gives Great and 1 Flawless.
	/// </summary>
	public static void ShowResult(double result)
	{
		ResultRating rating = (ResultRating)Mathf.Clamp((int)(result * 9), 0, (int)ResultRating.Flawless);
		Instance.mRatings.Indicate((int)rating);
		if(result < ComboCalculator.GoodResult)
		{
			return;
		}
		// A token still in flight is not sent again; with all of them flying none is sent.
		for(int i = 0; i < Instance.mTokens.Length; i++)
		{
			if(!Instance.mTokens[i].IsActive)
			{
				Instance.mTokens[i].Target = Instance.mTokenTarget;
				Instance.mTokens[i].Launch();
				if(Instance.mTokens[i].mDispatchSFX != null)
				{
					Instance.mTokens[i].mDispatchSFX.Play();
				}
				return;
			}
		}
	}
}
