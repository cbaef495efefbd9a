using UnityEngine;

/// <summary>
/// A shot's ball in the row of shots: shows the look of its state and remembers it.
/// </summary>
public class ShotIndicatorBall : MonoBehaviour
{
	/// <summary>
	/// One look per ShotIndicator value, in the enum's order.
	/// </summary>
	public GameObject[] mLooks;

	[HideInInspector]
	public ScoreSummaryManager.ShotIndicator mLastIndicate;

	public void Change(ScoreSummaryManager.ShotIndicator indicate)
	{
		mLastIndicate = indicate;
		for(int i = 0; i < mLooks.Length; i++)
		{
			mLooks[i].SetActive(i == (int)indicate);
		}
	}
}
