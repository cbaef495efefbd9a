/// <summary>
/// A supporter title and the title score that earns it.
/// </summary>
public class SupporterTitle
{
	private string mKey;
	public double mScore;

	public SupporterTitle(string key, double score)
	{
		mKey = key;
		mScore = score;
	}

	/// <summary>
	/// The title's text in the language in use.
	/// </summary>
	public string mName
	{
		get { return PeldevioLanguageManager.Get(mKey); }
	}
}
