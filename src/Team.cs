using UnityEngine;


/// <summary>
/// Enumerates the teams of the game. Always add new teams at the end of the enum list to keep inventories safe.
/// </summary>
public enum Team
{
	/// <summary>
	/// NONE is 0, so it is the value of an unset Team field.
	/// </summary>
	NONE,
	CELTICFC,
	SLBENFICA,
	FCBARCELONA,
	ACMILAN,
	LIVERPOOLFC,
	REALMADRIDCF,
	ASROMA,
	MANCHESTERCITY
}
