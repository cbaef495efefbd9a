/// <summary>
/// A sound effect field of a component: plays its SoundBank sound through SoundManager.
/// </summary>
[System.Serializable]
public class SoundEffect
{
	public SoundPosition mSound;

	public void Play()
	{
		SoundManager.Play(mSound);
	}
}
