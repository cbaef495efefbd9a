using UnityEngine;

/// <summary>
/// Starts the gameplay music (a Resources clip id) and fades out any other track.
/// </summary>
public class StartMusic : MonoBehaviour
{
	public string mMusicID;

	public void PlayMusic()
	{
		EliasMusicManager.PlayMusicAndFadeOutOthers(mMusicID);
	}
}
