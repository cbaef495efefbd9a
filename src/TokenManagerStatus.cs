using UnityEngine;

/// <summary>
/// Represents the TokenManager overall status.
/// </summary>
public enum TokenManagerStatus
{
	/// <summary>
	/// Initializing is 0, so it is the default of an unset field.
	/// </summary>
	Initializing,
	Shop,
	Message
}
