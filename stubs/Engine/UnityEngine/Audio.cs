// Stand-in for Unity's engine (UnityEngine): AudioClip and AudioSource (silent; playing lasts the clip's length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		[System.NonSerialized] float mStart = -1f, mLength;

		public bool isPlaying { get { return mOn && mStart >= 0f && (loop || Time.time < mStart + mLength); } }

		public void Play()
		{
			if (clip == null || !mOn) return;
			mStart = Time.time;
			mLength = clip.length / System.Math.Max(System.Math.Abs(pitch), 1e-3f);
		}
		public void Stop() { mStart = -1f; }
		/// <summary>
		/// Plays nothing in this stub, unlike Unity, which plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }

		internal override void OnDisabled() { Stop(); }
	}
}
