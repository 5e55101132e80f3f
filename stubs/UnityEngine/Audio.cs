// Stand-in for the Unity engine (not rebuilt): audio. Nothing is heard: a source plays for its clip's length,
// so isPlaying and the volume the game sets can be read.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>A placeholder clip lasts one second unless set.</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		float startedAt = -1f;

		public bool isPlaying
		{
			get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); }
		}
		public float time { get { return isPlaying ? (Time.time - startedAt) % clip.length : 0f; } set { if (startedAt >= 0) startedAt = Time.time - value; } }
		public void Play() { startedAt = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; }
		public void Pause() { startedAt = -1f; }
		/// <summary>Nothing is heard: the spectrum is silence.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { System.Array.Clear(samples, 0, samples.Length); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		internal void Awake() { if (playOnAwake && clip != null) Play(); }
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
