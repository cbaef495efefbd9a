using UnityEngine;

/// <summary>
/// Enums all the gameplay quality levels.
/// </summary>
public enum GameplayQualityLevel
{
	/// <summary>
	/// Low is 0, so it is the default of an unset field.
	/// </summary>
	Low,
	Medium,
	High
}
