using UnityEngine;


/// <summary>
/// X, Y or Z axis.
/// </summary>
public enum PSAxis
{
	/// <summary>
	/// By declaration order, X is 0, Y is 1 and Z is 2.
	/// </summary>
	X,
	Y,
	Z
}
