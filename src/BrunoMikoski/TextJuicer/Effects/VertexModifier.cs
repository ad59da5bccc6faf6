/*
 * Base type for the per-vertex effects. Each subclass edits one UIVertex from a character's data
 * in Apply.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    /// <summary>
    /// RequireComponent guarantees that the GetComponent lookup in OnValidate finds a JuicedText.
    /// </summary>
    [RequireComponent(typeof(JuicedText))]
    public abstract class VertexModifier : MonoBehaviour
    {
        private JuicedText juicedText;
        
        /// <summary>
        /// Runs in the editor when inspector values change, and calls SetDirty on the sibling
        /// JuicedText.
        /// </summary>
        private void OnValidate()
        {
            if (juicedText == null)
            {
                juicedText = GetComponent<JuicedText>();
            }
            juicedText.SetDirty();
        }

        public abstract void Apply(CharacterData characterData, ref UIVertex uiVertex);
    }
}
