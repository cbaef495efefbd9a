using UnityEngine;

/// <summary>
/// Enumerates available rating results.
/// </summary>
public enum ResultRating
{
	/// <summary>
	/// The nine ratings run from 0 (Oops) to 8 (Flawless) in listed order.
	/// </summary>
	Oops,
    Close,
    OK,
    Good,
    Great,
    Impressive,
    Excellent,
    Perfect,
    Flawless
}
