/*
 * Static front for the last-awakened instance's sound effect: Play starts it, and Stop ends its
 * loop through SoundManager.
 */
using UnityEngine;

public class AmbiencePlayer : MonoBehaviour 
{
	public SoundEffect mSound;
	static AmbiencePlayer Local;

	private void Awake() 
	{
		Local = this;
	}


	public static void Play()
	{
		if (Local.mSound != null)
		{
			Local.mSound.Play();
		}
	}

	public static void Stop()
	{
		if (Local.mSound != null)
		{
            SoundManager.StopLoop(Local.mSound.mSound);
		}
	}
}
