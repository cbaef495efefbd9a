using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads language texts: one "KEY,text" a line, the text after the first comma, "\n" for a line
/// break.
/// </summary>
public static class CSVParser
{
	/// <summary>
	/// Parses the text asset Resources/language.
	/// </summary>
	public static Dictionary<string, string> Load(string language)
	{
		TextAsset asset = Resources.Load(language) as TextAsset;
		return parseLanguage(asset.text);
	}

	public static Dictionary<string, string> parseLanguage(string text)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach(string line in text.Split('\n'))
		{
			int comma = line.IndexOf(',');
			if(comma <= 0)
				continue;
			values[line.Substring(0, comma)] = line.Substring(comma + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
		return values;
	}
}
