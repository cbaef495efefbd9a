/*
 * Mutes or unmutes music and sound together on a matching button event and plays a cue for the new
 * state, while Update keeps a muted indicator in sync.
 */
using UnityEngine;

public class ButtonToggleSound : ButtonAction
{
	public GameObject mMutedLook;

	public SoundEffect mON;

	public SoundEffect mOFF;

	public override void InputAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != mEvent || ptr.targetObj != mButton)
		{
			return;
		}
		// mute is true while music is enabled, and that one value drives both the music manager
		// and SoundManager.
		bool mute = EliasMusicManager.MusicEnabled;
		EliasMusicManager.MuteMusic(mute);
		SoundManager.Mute = mute;
		if (mute)
		{
			if (mOFF != null)
			{
				mOFF.Play();
			}
		}
		else if (mON != null)
		{
			mON.Play();
		}
	}

	private void Update()
	{
		// mMutedLook is shown exactly while sound is muted, rechecked every frame.
		if (mMutedLook.activeSelf != SoundManager.Mute)
		{
			mMutedLook.SetActive(SoundManager.Mute);
		}
	}
}
