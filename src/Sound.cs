using UnityEngine;

/// <summary>
/// One sound of the SoundBank: its name, how it plays, its volume and the clips it picks from.
/// </summary>
[System.Serializable]
public class Sound
{
	public string Name;
	public SoundFamily mFamily;
	public float mVolume = 1f;
	public AudioClip[] mAudioClips;

	/// <summary>
	/// One of the clips at random; null when there are none, which SoundManager reports.
	/// </summary>
	public AudioClip GetClip()
	{
		if(mAudioClips.Length == 0)
		{
			return null;
		}
		return mAudioClips[Random.Range(0, mAudioClips.Length)];
	}
}
