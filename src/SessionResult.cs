/// <summary>
/// Saves ShotResult for each shot done.
/// </summary>
public class SessionResult
{
	/// <summary>
	/// These defaults hold until BeginSession fills them in.
	/// </summary>
	public string mUsedPlayer = string.Empty;
    public ShotResult[] mShots = new ShotResult[ 0 ];
    public int mLivesLeft = 1;
}
