// Stand-in for UnityEngine.AudioListener: holds the master volume and pause flag.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
