/*
 * Plays sounds looked up in SoundBank through static methods backed by one persistent SoundManager
 * instance. Awake keeps the first instance, destroys later ones, copies its inspector AudioSources
 * into static fields and then restores the saved mute flag, so every static call depends on that
 * Awake having run. One-shot sounds share one source, and looping sounds take whichever of two
 * loop sources is idle. Pitched repeats rotate through an array of sources in coroutines run on
 * the instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public AudioSource mOneShotSource 	= null;
	public AudioSource mLoopSource1		= null;
	public AudioSource mLoopSource2		= null;
	public AudioSource[] mRepeatPitchSources;

	private static AudioSource mSOneShotSource = null;
	private static AudioSource mSLoopSource1	= null;
	private static AudioSource mSLoopSource2	= null;
	private static AudioSource[] mSRepeatPitchSources = null;

	private static string mCurrentLoop1Name	= null;
	private static string mCurrentLoop2Name	= null;

	private static int mNextRepeatSource 	= 0;

	private static bool mMute;
	public static bool Mute
	{
		get 
		{
			return mMute;
		}
		
		set 
		{
			mMute = value;
			// The flag is saved under SoundMute and reloaded in Awake; only the one-shot and loop
			// sources are disabled here, while the repeat sources rely on RepeatWithPitching
			// returning early when muted.
			PlayerPrefs.SetInt("SoundMute", mMute ? 1 : 0);
			mSOneShotSource.enabled = !mMute;
			mSLoopSource1.enabled = !mMute;
			mSLoopSource2.enabled = !mMute;
		}
	}

	static private SoundManager Instance = null;

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}
		
		if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		mSOneShotSource = mOneShotSource;
		mSLoopSource1 = mLoopSource1;
		mSLoopSource2 = mLoopSource2;
		mSRepeatPitchSources = mRepeatPitchSources;
		mNextRepeatSource = 0;

		// Must come after the static sources are assigned, because the Mute setter enables or
		// disables them.
		Mute = PlayerPrefs.GetInt("SoundMute",0) == 1;
	}

	public static void Play(SoundPosition soundPos)
	{
		Play(SoundBank.Get(soundPos.mSoundIndex));
	}

	public static void Play(SoundPosition soundPos, float Volume)
	{
		Play(SoundBank.Get(soundPos.mSoundIndex), Volume);
	}

	static void Play(Sound sound)
	{
		if(Mute)
		{
			return;
		}
		AudioClip clip = sound.GetClip();
		if(clip == null)
		{
			Debug.LogError("Attempted to play a sound which returned a null clip. Sound Name: " + sound.Name);
		}
		else
		{
			switch(sound.mFamily)
			{
			case SoundFamily.OneShot:
				PlayOneShot(clip, sound.mVolume);
				break;
			case SoundFamily.Loop:
				PlayLoop(clip, sound.mVolume);
				break;
			}
		}
	}

	/// <summary>
	/// Same as the single-argument overload, except that the given volume replaces the sound's own
	/// mVolume.
	/// </summary>
	static void Play(Sound sound, float Volume)
	{
		if(Mute)
		{
			return;
		}
		AudioClip clip = sound.GetClip();
		if(clip == null)
		{
			Debug.LogError("Attempted to play a sound which returned a null clip. Sound Name: " + sound.Name);
		}
		else
		{
			switch(sound.mFamily)
			{
			case SoundFamily.OneShot:
				PlayOneShot(clip, Volume);
				break;
			case SoundFamily.Loop:
				PlayLoop(clip, Volume);
				break;
			}
		}
	}

	
	static void PlayOneShot(AudioClip clip, float volume)
	{
		if(mSOneShotSource == null)
		{
			Debug.LogError("There was no OneShotSource. Make sure the scene has a SoundManager and that the SoundManager has it's OneShotSource assigned.");
			return;
		}

		if(clip != null)
		{
			mSOneShotSource.PlayOneShot(clip, volume);
		}
	}

	static void PlayLoop(AudioClip clip, float volume)
	{
		// Loop source 1 is preferred; when both are playing, the new loop is dropped with an
		// error.
		if(!mSLoopSource1.isPlaying)
		{
			PlayLoop(mSLoopSource1, clip, volume);
		}
		else if(!mSLoopSource2.isPlaying)
		{
			PlayLoop(mSLoopSource2, clip, volume);
		}
		else
		{
			Debug.LogError("Attempted to play a loop but both loop-sources were already busy.");
		}
	}

	static void PlayLoop(AudioSource source, AudioClip clip, float volume)
	{
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	public static void StopLoop(SoundPosition soundPos)
	{
		StopLoop(SoundBank.Get(soundPos.mSoundIndex));
	}

	public static void StopLoop(int soundIndex)
	{
		StopLoop(SoundBank.Get(soundIndex));
	}

	static void StopLoop(Sound sound)
	{
		// A loop source stops only when its current clip is one of this sound's clips, so a
		// different loop on the other source keeps playing.
		if(!mSLoopSource1.isPlaying && !mSLoopSource2.isPlaying)
		{
			return;
		}

		if(mSLoopSource1.isPlaying)
		{
			for(int i=0;i<sound.mAudioClips.Length;i++)
			{
				if(mSLoopSource1.clip == sound.mAudioClips[i])
				{
					mSLoopSource1.Stop();
					break;
				}
			}
		}

		if(mSLoopSource2.isPlaying)
		{
			for(int i=0;i<sound.mAudioClips.Length;i++)
			{
				if(mSLoopSource2.clip == sound.mAudioClips[i])
				{
					mSLoopSource2.Stop();
					break;
				}
			}
		}
	}

	public static void RepeatWithPitching(SoundPosition soundPos, int repeats, float delayBetweenRepeats, float basePitch, float pitchIncrease) 
	{
		if(Mute)
		{
			return;
		}
		Sound sound = SoundBank.Get(soundPos.mSoundIndex);
		Instance.StartCoroutine(RepeatPitchRoutine(mNextRepeatSource, sound, repeats, delayBetweenRepeats, basePitch, pitchIncrease));
		// Sources rotate round-robin: with three sources, calls use 0, 1, 2 and then 0 again, and
		// a routine still running on a reused source overlaps on it.
		mNextRepeatSource++;
		mNextRepeatSource %= mSRepeatPitchSources.Length;
	}

	static IEnumerator RepeatPitchRoutine(int sourceIndex, Sound sound, int repeats, float delayBetweenRepeats, float basePitch, float pitchIncrease)
	{
		int count = 0;
		while(count < repeats)
		{
			AudioClip clip = sound.GetClip();
			// Pitch rises linearly: base 1 and increase 0.1 over three repeats give 1.0, 1.1 and
			// 1.2, and a wait also follows the last play.
			mSRepeatPitchSources[sourceIndex].pitch = basePitch + pitchIncrease*count;
			mSRepeatPitchSources[sourceIndex].PlayOneShot(clip, sound.mVolume);
			count++;
			yield return new WaitForSeconds(delayBetweenRepeats);
		}
	}
}
