// Stand-in for UnityEngine.Audio.AudioMixerGroup: a mixer output that sources route to, a named placeholder.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		internal AudioMixerGroup()
		{
		}
	}
}
