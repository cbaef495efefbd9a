using UnityEngine;

public class NumberStringFormat {
	
	public static string Format(int value)
	{
		return Format(value.ToString());	
	}
	
	/// <summary>
	/// Adds a space every three digits from the right. Each insert makes the string one longer, so
	/// the step is 4. Example: "1234567" becomes "1234 567", then "1 234 567". A minus sign is not
	/// a digit: "-123456" becomes "-123 456".
	/// </summary>
	public static string Format(string number)
	{
		if(number.Length < 4)
		{
			return number;
		}
		for(int i = 3; i < number.Length - (number.StartsWith("-") ? 1 : 0); i += 4)
		{
			number = number.Insert(number.Length - i, " ");
		}
		
		return number;
	}
}
