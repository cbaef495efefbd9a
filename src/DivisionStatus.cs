/// <summary>
/// Values of ChallengeDivision.mStatus.
/// </summary>
public static class DivisionStatus
{
	public const string CanPlay = "CanPlay";
	public const string Ended = "Ended";
}
