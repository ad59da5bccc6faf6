// Stand-in for UnityEngine.AudioClip: a sound asset with no samples behind it; its length comes from its sample count and frequency.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		int sampleCount;
		int channelCount = 1;
		int sampleRate = 44100;

		internal AudioClip()
		{
		}

		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }

		public int samples { get { return sampleCount; } }

		public int channels { get { return channelCount; } }

		public int frequency { get { return sampleRate; } }

		// Makes a silent clip of the given size, as Unity's AudioClip.Create does before any data is set.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = lengthSamples;
			clip.channelCount = channels;
			clip.sampleRate = frequency;
			return clip;
		}
	}
}
