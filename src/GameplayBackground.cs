/*
 * Uses one cloud animation as a visual timer. Reset holds it at its first frame with speed zero,
 * and Initialize sets a speed from a total time and replays it from the start; both go through the
 * instance set in Awake.
 */
using UnityEngine;

public class GameplayBackground : MonoBehaviour
{
	public Animation mCloudAnimation;

	public string mCloudAnimationName;

	private static GameplayBackground Instance;

	private void Awake()
	{
		GameplayBackground.Instance = this;
	}

	public static void Reset()
	{
		GameplayBackground.Instance.mCloudAnimation.Stop();
		GameplayBackground.Instance.mCloudAnimation.Rewind();
		GameplayBackground.Instance.mCloudAnimation[GameplayBackground.Instance.mCloudAnimationName].speed = 0f;
		GameplayBackground.Instance.mCloudAnimation.Play();
	}

	public static void Initialize(float totalTime)
	{
		if (GameplayBackground.Instance != null && GameplayBackground.Instance.mCloudAnimation != null)
		{
			// Speed is the clip length divided by twice the total time, so the clip reaches its
			// middle at totalTime; a 10 s clip with totalTime 5 gets speed 1.
			GameplayBackground.Instance.mCloudAnimation[GameplayBackground.Instance.mCloudAnimationName].speed = GameplayBackground.Instance.mCloudAnimation[GameplayBackground.Instance.mCloudAnimationName].length / (totalTime * 2f);
			GameplayBackground.Instance.mCloudAnimation.Stop();
			GameplayBackground.Instance.mCloudAnimation.Rewind();
			GameplayBackground.Instance.mCloudAnimation.Play();
		}
	}
}
