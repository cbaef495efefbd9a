/// <summary>
/// Denotes the family or type of sound.
/// </summary>
public enum SoundFamily
{
	/// <summary>
	/// OneShot is 0, so it is the default of an unset field.
	/// </summary>
	OneShot,
	Loop
}
