/*
 * Plays looping music tracks, loaded from Resources by id, on pooled AudioSources, through static
 * calls routed to one surviving instance. Play, fade, pitch and stop calls only record targets on
 * a LolMusic entry in mMusicSources. Update moves each source's volume and pitch toward those
 * targets every frame. Once a track marked to fade out reaches zero volume, Update stops it,
 * returns it to the pool and drops it from the array. While MusicEnabled is off, target volumes
 * are forced to 0, so tracks keep playing silently instead of stopping.
 */
using UnityEngine;

public class EliasMusicManager : MonoBehaviour 
{
	
	/// <summary>
	/// Pool of objects carrying AudioSources; it is kept across scene loads together with this
	/// instance.
	/// </summary>
	public LolPool mAudioSourcePool;
	/// <summary>
	/// Tracks that are playing or fading out; Update removes an entry once its fade-out ends.
	/// </summary>
	private LolMusic[] mMusicSources;
	
	
	/// <summary>
	/// Stored in PlayerPrefs as 1 or 0; with no saved value it reads 1, so music starts enabled.
	/// </summary>
	public static bool MusicEnabled
	{
		get
		{
			return PlayerPrefs.GetInt("MusicEnabled", 1) > 0 ? true : false;
		}
		set 
		{
			PlayerPrefs.SetInt("MusicEnabled", value == true ? 1 : 0);
		}
	}
	
	static EliasMusicManager Local;
	
	
	/// <summary>
	/// The first instance becomes the shared one and persists across scene loads, along with its
	/// pool and the pool's objects. Any later instance destroys its own pool and then itself.
	/// </summary>
	private void Awake()
	{
		if (Local == null)
		{
			Local = this;
			mMusicSources = new LolMusic[0];
			DontDestroyOnLoad(Local.gameObject);
			Local.mAudioSourcePool.StayAlive();
		}
		else
		{
			mAudioSourcePool.Vanish();
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		mAudioSourcePool.resistReleaseAll = true;// this is now a global object!
	}
	
	
	public static void PlayMusic(string id)
	{
		if (Local == null)
		{
			return;
		}
		
		//if already playing, pick the playing one, and set it to full volume
		LolMusic m = MusicPlaying(id);
		// Restarting a track that is already playing cancels a pending fade-out instead of
		// starting a second copy, muted or not; while muted it stays silent.
		if (m != null)
		{
			m.fadeOutAndStop = false;
			m.fadeToVolume = MusicEnabled ? 1 : 0;
			// A speed of 1 with baseVolume 1 brings a silent track back to full in about one
			// second; pitch likewise returns to 1.
			m.fadeVolumeSpeed = 1;
			
			m.fadeToPitch = 1;
			m.fadePitchSpeed = 1;
			
			return;
		}
		
		
		// An id with no AudioClip under Resources plays nothing, and a pooled object without an
		// AudioSource goes back to the pool.
		AudioClip a = Resources.Load(id) as AudioClip;
		if (a == null)
		{
			return;
		}
		
		GameObject g = Local.mAudioSourcePool.GetObj();
		AudioSource s = g.GetComponent<AudioSource>();
		
		if (s == null)
		{
			Local.mAudioSourcePool.ReleaseObj(g);
			return;
		}
	
		s.clip = a;
		s.loop = true;
		
		
		LolMusic music = new LolMusic();
		music.soundID = id;
		music.source = s;
		music.source.volume = 1.0f;
		music.baseVolume = 1.0f;
		
		music.source.pitch = 1;
		
		music.source.gameObject.SetActive(true);
		
		// While muted the track still starts at volume 0, so unmuting later makes it audible
		// without a restart.
		if (MusicEnabled == false)
		{
			music.source.volume = 0;
			music.fadeToVolume = 0;
		}
		
		music.source.Play();
		
		
		ArrayHelper.AddObjectToArray(music, Local.mMusicSources, out Local.mMusicSources);
		
	}
	
	public static void PlayMusicWithVolumeAndPitch(string id, float volume, float pitch)
	{
		if (Local == null)
		{
			return;
		}
		
		//if already playing, pick the playing one, and set it to the given volume and pitch
		LolMusic m = MusicPlaying(id);
		if (m != null)
		{
			m.fadeOutAndStop = false;
			// Unlike the other paths, volume and pitch apply immediately here, and the same values
			// become the fade targets, so Update leaves them in place.
			m.source.volume = m.fadeToVolume = MusicEnabled ? volume : 0;
			m.source.pitch = m.fadeToPitch = pitch;
			return;
		}
		
		
		AudioClip a = Resources.Load(id) as AudioClip;
		if (a == null)
		{
			return;
		}
		
		GameObject g = Local.mAudioSourcePool.GetObj();
		AudioSource s = g.GetComponent<AudioSource>();
		
		if (s == null)
		{
			Local.mAudioSourcePool.ReleaseObj(g);
			return;
		}

		s.clip = a;
		s.loop = true;
		
		
		LolMusic music = new LolMusic();
		music.soundID = id;
		music.source = s;
		music.source.volume = volume;
		music.baseVolume = 1.0f;		
		music.source.pitch = pitch;
		
		music.fadeToVolume = volume;
		music.fadeToPitch = pitch;
		
		
		music.source.gameObject.SetActive(true);

		if (MusicEnabled == false)
		{
			music.source.volume = 0;
			music.fadeToVolume = 0;
		}
		
		music.source.Play();
		
		
		ArrayHelper.AddObjectToArray(music, Local.mMusicSources, out Local.mMusicSources);
		
	}
	
	//used to start fading in a clip
	public static void FadeInMusic(string id, float tovolume, float fadespeed)
	{
		if (Local == null)
		{
			return;
		}
		
		//if already playing, pick the playing one, and fade it to the given volume
		LolMusic m = MusicPlaying(id);
		if (m != null)
		{
			m.fadeOutAndStop = false;
			m.fadeToVolume = MusicEnabled ? tovolume : 0;
			m.fadeVolumeSpeed = fadespeed; 
			return;
		}
		
		
		AudioClip a = Resources.Load(id) as AudioClip;
		if (a == null)
		{
			return;
		}
		
		GameObject g = Local.mAudioSourcePool.GetObj();
		AudioSource s = g.GetComponent<AudioSource>();
		
		if (s == null)
		{
			Local.mAudioSourcePool.ReleaseObj(g);
			return;
		}
	
		s.clip = a;
		s.loop = true;
		
		
		LolMusic music = new LolMusic();
		music.soundID = id;
		music.source = s;
		// A new track starts silent, and Update raises it by fadespeed per second: tovolume 0.8 at
		// fadespeed 0.4 reaches that level after about 2 seconds.
		music.source.volume = 0;
		music.baseVolume = 1.0f;
		
		music.source.pitch = 1;
		
		music.fadeToVolume = tovolume;
		music.fadeVolumeSpeed = fadespeed; 
		
		music.fadeToPitch = 1;
		
		
		music.source.gameObject.SetActive(true);
		
		
		if (MusicEnabled == false)
		{
			music.source.volume = 0;
			music.fadeToVolume = 0;
		}
		
		music.source.Play();
		
		
		ArrayHelper.AddObjectToArray(music, Local.mMusicSources, out Local.mMusicSources);
		
	}
	
	
	//faded play
	public static void PlayMusicAndFadeOutOthers(string id)
	{
		// The order matters. Fading out everything first also marks this id if it is already
		// playing; PlayMusic then finds it and clears that mark, so the same track carries on
		// instead of restarting.
		FadeOutAllMusic();
		PlayMusic(id);
	}
	
	//faded play
	public static void PlayMusicAndFadeOutOthersWithSpeed(string id, float fadespeed)
	{
		FadeOutAllMusicWithSpeed(fadespeed);
		PlayMusic(id);
	}
	
	//faded in
	public static void FadeInMusicAndFadeOutOthers(string id, float tovolume, float fadespeed)
	{
		FadeOutAllMusic();
		FadeInMusic(id, tovolume, fadespeed);
	}
	
	
	//faded in
	public static void FadeInMusicAndFadeOutOthersWithSpeed(string id, float tovolume, float fadespeed, float othersfadespeed)
	{
		FadeOutAllMusicWithSpeed(othersfadespeed);
		FadeInMusic(id, tovolume, fadespeed);
	}
	
	//used to start fading out sounds
	public static void FadeOutMusic(string id)
	{
		if (Local == null)
		{
			return;
		}
		
		
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			if (Local.mMusicSources[i].soundID == id)
			{
				Local.mMusicSources[i].fadeOutAndStop = true;
			}
		}
		
	}
	
	//used to start fading out sounds
	public static void FadeOutMusicWithSpeed(string id, float fadeSpeed)
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			if (Local.mMusicSources[i].soundID == id)
			{
				Local.mMusicSources[i].fadeOutAndStop = true;
				Local.mMusicSources[i].fadeVolumeSpeed = fadeSpeed;
			}
		}
		
	}
	
	//used to start fading out a clip
	public static void FadeOutAllMusic()
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			Local.mMusicSources[i].fadeOutAndStop = true;
		}
		
	}
	
	//used to start fading out a clip
	public static void FadeOutAllMusicWithSpeed(float fadeSpeed)
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			Local.mMusicSources[i].fadeOutAndStop = true;
			Local.mMusicSources[i].fadeVolumeSpeed = fadeSpeed;
		}
		
	}
	
	
	public static void PitchAllMusic(float pitch, float pitchspeed)
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			Local.mMusicSources[i].fadeToPitch = pitch;
			Local.mMusicSources[i].fadePitchSpeed = pitchspeed;
		}
	}
	
	
	public static void PitchMusic(string id, float pitch, float pitchspeed)
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			if (Local.mMusicSources[i].soundID == id)
			{
				Local.mMusicSources[i].fadeToPitch = pitch;
				Local.mMusicSources[i].fadePitchSpeed = pitchspeed;
			}
		}
	}
	
	
	public static void StopMusic(string id)
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			if (Local.mMusicSources[i].soundID == id)
			{
				Local.mMusicSources[i].fadeOutAndStop = true;
				// A speed of 10000 empties the volume in a single frame at normal frame rates:
				// 10000 × 1 × 0.016 s is far above a full volume of 1. The track is therefore
				// stopped and released on the next Update.
				Local.mMusicSources[i].fadeVolumeSpeed = 10000;
			}
		}

	}
	public static void StopAllMusic()
	{
		if (Local == null)
		{
			return;
		}
		
		for (int i=0; i < Local.mMusicSources.Length; i++)
		{
			Local.mMusicSources[i].fadeOutAndStop = true;
			Local.mMusicSources[i].fadeVolumeSpeed = 10000;
		}
	}
	
	/// <summary>
	/// Saves the preference first, then snaps current tracks straight to the new level without a
	/// fade. Unmuting restores each track to its baseVolume, which the play calls set to 1, not to
	/// a volume passed to them.
	/// </summary>
	public static void MuteMusic(bool mute)
	{
		MusicEnabled = !mute;
		
		//apply the new mute state to the current music volumes
		if (Local.mMusicSources != null)
		{
			if (MusicEnabled)
			{
				for (int i=0; i < Local.mMusicSources.Length; i++)
				{
					if (Local.mMusicSources[i] != null)
					{
						Local.mMusicSources[i].source.volume = Local.mMusicSources[i].baseVolume;
						
						Local.mMusicSources[i].fadeToVolume = Local.mMusicSources[i].baseVolume;
					}
				}
			}
			else
			{
				for (int i=0; i < Local.mMusicSources.Length; i++)
				{
					if (Local.mMusicSources[i] != null)
					{
						Local.mMusicSources[i].source.volume = 0;

						Local.mMusicSources[i].fadeToVolume = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first entry with a matching id, or null when none is registered or no instance
	/// exists.
	/// </summary>
	public static LolMusic MusicPlaying(string id)
	{
		if (Local == null)
		{
			return null;
		}
		
		if (Local.mMusicSources != null)
		{
			for (int i=0; i < Local.mMusicSources.Length; i++)
			{
				if (Local.mMusicSources[i] != null && Local.mMusicSources[i].soundID == id)
				{
					return Local.mMusicSources[i];
				}
			}
		}
		
		return null;
	}

		
	// Update is called once per frame
	void Update () 
	{
		// i advances only when nothing was removed, because removal replaces the array and the
		// following entry is then looked for at the same index.
		for (int i=0; i < mMusicSources.Length; )
		{
			bool remove = false;
			if (mMusicSources[i] != null)
			{
				if (mMusicSources[i].fadeOutAndStop)
				{
					// Fades toward 0 at fadeVolumeSpeed × baseVolume per second, or at baseVolume
					// per second when the speed is 0 or less. At baseVolume 1 and speed 0.5, a
					// track at volume 1 takes 2 seconds.
					mMusicSources[i].source.volume = Mathf.MoveTowards(mMusicSources[i].source.volume, 0, (mMusicSources[i].fadeVolumeSpeed > 0 ? mMusicSources[i].fadeVolumeSpeed * mMusicSources[i].baseVolume : mMusicSources[i].baseVolume) * Time.deltaTime);
				
					// The source is stopped and its object released to the pool only at zero
					// volume, so a fade-out cancelled before then keeps the same source playing.
					if (mMusicSources[i].source.volume <= 0)
					{
						mMusicSources[i].source.Stop();
						mAudioSourcePool.ReleaseObj(mMusicSources[i].source.gameObject);
						ArrayHelper.RemoveIndexFromArray(i, mMusicSources, out mMusicSources);
						remove = true;
					}
				}
				else
				{
					if (mMusicSources[i].source.volume != mMusicSources[i].fadeToVolume){
						// The target is fadeToVolume scaled by baseVolume, using the same speed
						// rule as the fade-out.
						mMusicSources[i].source.volume = Mathf.MoveTowards(mMusicSources[i].source.volume, mMusicSources[i].fadeToVolume * mMusicSources[i].baseVolume, (mMusicSources[i].fadeVolumeSpeed > 0 ? mMusicSources[i].fadeVolumeSpeed * mMusicSources[i].baseVolume : mMusicSources[i].baseVolume) * Time.deltaTime);
					}
					
					if (mMusicSources[i].source.pitch != mMusicSources[i].fadeToPitch){
						// Pitch moves at fadePitchSpeed per second, or at 1 when that is 0 or
						// less: going from 1 to 0.5 at speed 1 takes half a second.
						mMusicSources[i].source.pitch = Mathf.MoveTowards(mMusicSources[i].source.pitch, mMusicSources[i].fadeToPitch, (mMusicSources[i].fadePitchSpeed > 0 ? mMusicSources[i].fadePitchSpeed : 1) * Time.deltaTime);
					}
				}
			}
			
			if (!remove)
			{
				i++;
			}
			
		}
	}
}
