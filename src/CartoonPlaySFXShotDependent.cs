using UnityEngine;

/// <summary>
/// Attach this on the same gameobject as the animation that should trigger the sound
/// Creates a custom version of the SoundEffect class,
/// Calls SoundManager to play the sound.
/// </summary>
public class CartoonPlaySFXShotDependent : MonoBehaviour 
{
	/// <summary>
	/// An array of sound effects
	/// </summary>
	public SoundEffect[] mSoundEffects;

	/// <summary>
	/// Looks for the sound effect and triggers playing it
	/// </summary>
	void PlayShotDependentSFX()
	{
		// The array needs one entry per shot level, indexed by the level's integer value.
		this.mSoundEffects[(int)FootballHandler.mShotLevel].Play();
	}
}
