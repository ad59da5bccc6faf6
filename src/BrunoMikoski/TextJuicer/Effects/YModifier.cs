/*
 * Scales each vertex's y position about the origin by a curve value at the character's progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/Y")]
    public class YModifier : VertexModifier
    {
        [SerializeField] 
        private AnimationCurve curve = new AnimationCurve(new Keyframe[]{new Keyframe(0f,1f)});
        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {
            uiVertex.position.y = uiVertex.position.y * curve.Evaluate(characterData.Progress);
        }
    }
}
