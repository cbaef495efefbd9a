using System;
/// <summary>
/// Per-team language switches, English on by default. The count sizes
/// TeamCentralControl.AvailableLanguages.
/// </summary>
[Serializable]
public class AvailableLanguage
{
	public bool English = true;
	public bool French;
	public bool Portuguese;
	public bool Spanish;
	public bool Catalan;
	public bool Italian;
	public int NumberOfUsedLanguages
	{
		get
		{
			int num = 0;
			num += (this.English ? 1 : 0);
			num += (this.French ? 1 : 0);
			num += (this.Portuguese ? 1 : 0);
			num += (this.Spanish ? 1 : 0);
			num += (this.Catalan ? 1 : 0);
			return num + (this.Italian ? 1 : 0);
		}
	}
}
