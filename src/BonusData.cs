/// <summary>
/// The player and boosts chosen for the coming session, read by the score calculation.
/// </summary>
public static class BonusData
{
	private static string[] mBonusIDs = new string[0];

	public static Player CurrentPlayer { get; private set; }

	public static void SetPlayer(Player player)
	{
		CurrentPlayer = player;
	}

	public static void SetForm(float form)
	{
	}

	/// <summary>
	/// The player's bonus of 0 to 100 as a fraction, e.g. 25 gives 0.25.
	/// </summary>
	public static double TimingBonus
	{
		get { return CurrentPlayer.mTimingBonus / 100.0; }
	}

	public static double AngleBonus
	{
		get { return CurrentPlayer.mAngleBonus / 100.0; }
	}

	/// <summary>
	/// Item ids of the boosts chosen for the session; empty when none.
	/// </summary>
	public static string[] GetBonusIDs()
	{
		return mBonusIDs;
	}

	public static void SetBonusIDs(string[] ids)
	{
		mBonusIDs = ids;
	}
}
