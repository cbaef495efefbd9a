using UnityEngine;

/// <summary>
/// Attach this on the same gameobject as the animation that should trigger the sound
/// Creates a custom version of the SoundEffect class,
/// Calls SoundManager to play the sound.
/// </summary>
public class CartoonPlaySFX : MonoBehaviour {

	/// <summary>
	/// An array of sound effects
	/// </summary>
	public SoundEffect[] mSoundEffects;

	/// <summary>
	/// Looks for the sound effect and triggers playing it
	/// </summary>
	/// <param name="Index">Sound Effect Name</param>
	public void PlaySFX(int Index)
	{
		// Index must lie inside the array or this throws; it is typically called by an animation
		// event.
		this.mSoundEffects[Index].Play();
	}
}
