// Stand-in for the Unity engine: sound holders with no device behind them; what is played goes to the driver's sound log.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play() { Driver.PlaySound(clip); }
		public void Play(ulong delay) { Driver.PlaySound(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { Driver.PlaySound(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Driver.PlaySound(clip); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
