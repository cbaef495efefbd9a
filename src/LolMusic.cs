using UnityEngine;

/// <summary>
/// One track of EliasMusicManager: its pooled source and the volume and pitch it fades toward.
/// A new track heads for full volume and normal pitch.
/// </summary>
public class LolMusic
{
	public string soundID;
	public AudioSource source;
	public float baseVolume = 1f;
	public float fadeToVolume = 1f;
	public float fadeVolumeSpeed;
	public float fadeToPitch = 1f;
	public float fadePitchSpeed;
	public bool fadeOutAndStop;
}
