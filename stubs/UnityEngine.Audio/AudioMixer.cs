// Stand-in for UnityEngine.Audio.AudioMixer: keeps the values set on its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> parameters = new Dictionary<string, float>();

		internal AudioMixer()
		{
		}

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		// False for a parameter that has no value yet.
		public bool GetFloat(string name, out float value)
		{
			return parameters.TryGetValue(name, out value);
		}
	}
}
