// Stand-in for BrunoMikoski.TextJuicer.JuicedText, the component of the Text Juicer package that is missing here (its CharacterData and effects are in src/): a plain holder of the animation timing and of whether the effects must be applied again.
using UnityEngine;

namespace BrunoMikoski.TextJuicer
{
	public class JuicedText : MonoBehaviour
	{
		// Seconds each character's animation lasts, and the delay between characters' starts.
		public float duration = 1f;
		public float delay = 0.05f;

		bool isDirty = true;

		public bool IsDirty { get { return isDirty; } }

		// Marks the text for its effects to be applied again.
		public void SetDirty()
		{
			isDirty = true;
		}
	}
}
