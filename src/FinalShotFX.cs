using UnityEngine;

/// <summary>
/// The effect of one final-shot level: hidden on Reset, shown by PlayFX. FootballHandler picks the
/// highest level whose mPointsRequirement the set's gathered supporter points reach.
/// </summary>
public class FinalShotFX : MonoBehaviour
{
	public int mPointsRequirement;

	public void Reset()
	{
		gameObject.SetActive(false);
	}

	public void PlayFX()
	{
		gameObject.SetActive(true);
	}
}
