using UnityEngine;

/// <summary>
/// Enumerates available menu stamps.
/// </summary>
public enum MenuStamps : int
{
	/// <summary>
	/// Values follow position, 0 to 5, so inserting a stamp shifts later ones.
	/// </summary>
	CURRENTLY_QUALIFIED,
	CURRENT_TOP_SCORE,
	QUALIFIED,
	WINNER,
	LOCKED,
	READY
}
