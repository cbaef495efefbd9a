/// <summary>
/// Points at one sound of the SoundBank by its index.
/// </summary>
[System.Serializable]
public class SoundPosition
{
	public int mSoundIndex;
}
