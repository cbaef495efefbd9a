using UnityEngine;

/// <summary>
/// Holds the game's sounds; SoundPosition indices point into mSounds.
/// </summary>
public class SoundBank : MonoBehaviour
{
	public Sound[] mSounds;

	/// <summary>
	/// The first instance stays while it lives; a later one takes over once it is destroyed.
	/// </summary>
	private static SoundBank Instance;

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
	}

	public static Sound Get(int index)
	{
		return Instance.mSounds[index];
	}
}
