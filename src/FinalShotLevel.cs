/// <summary>
/// Enumerates the 5 separate levels of the Final Shot mode.
/// </summary>
public enum FinalShotLevel
{
	/// <summary>
	/// Values are zero-based: LEVEL1 is 0 and LEVEL5 is 4.
	/// </summary>
	LEVEL1,
	LEVEL2,
	LEVEL3,
	LEVEL4,
	LEVEL5
}
