using UnityEngine;

public class NumberStringFormat {
	
	public static string Format(int value)
	{
		return Format(value.ToString());	
	}
	
	/// <summary>
	/// Adds a space every three digits from the right. Each insert makes the string one longer, so
	/// the step is 4. Example: "1234567" becomes "1234 567", then "1 234 567".
	/// </summary>
	public static string Format(string number)
	{
		if(number.Length < 4)
		{
			return number;
		}
		for(int i = 3; i < number.Length; i += 4)
		{
			number = number.Insert(number.Length - i, " ");
		}
		
		return number;
	}
}
