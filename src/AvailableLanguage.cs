/*
 * A serializable set of language toggles for one team, with English on by default.
 */
using System;
[Serializable]
public class AvailableLanguage
{
	public bool English = true;
	public bool French;
	public bool Portuguese;
	public bool Spanish;
	public bool Catalan;
	public bool Italian;
	/// <summary>
	/// Counts the enabled flags, from 0 to 6; English plus French gives 2.
	/// </summary>
	public int NumberOfUsedLanguages
	{
		get
		{
			int count = 0;
			count += (this.English ? 1 : 0);
			count += (this.French ? 1 : 0);
			count += (this.Portuguese ? 1 : 0);
			count += (this.Spanish ? 1 : 0);
			count += (this.Catalan ? 1 : 0);
			return count + (this.Italian ? 1 : 0);
		}
	}
}
