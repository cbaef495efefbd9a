using UnityEngine;

/// <summary>
/// Attach this on the same gameobject as the animation that should trigger the sound
/// Creates a custom version of the SoundEffect class,
/// Calls SoundManager to play the sound.
/// </summary>
public class CartoonPlaySFXTeamDependent : MonoBehaviour {
	
	public Team SelectedTeam;
	/// <summary>
	/// An array of sound effects
	/// </summary>
	public SoundEffect[] mSoundEffects;
	
	/// <summary>
	/// Looks for the sound effect and triggers playing it
	/// </summary>
	/// <param name="Index">Sound Effect Name</param>
	public void PlayTeamDependentSFX(int Index)
	{
		// Plays only when this object's team matches the active team, so each team's sound can sit
		// on the same timeline.
		if (SelectedTeam == TeamCentralControl.Team) {
			this.mSoundEffects [Index].Play ();
		}
	}
}
