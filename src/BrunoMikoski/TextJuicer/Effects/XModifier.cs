/*
 * Scales each vertex's x position about the origin by a curve value at the character's progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/X")]
    public class XModifier : VertexModifier
    {
        [SerializeField] 
        private AnimationCurve curve = new AnimationCurve(new Keyframe[]{new Keyframe(0f,1f)});
        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {
            uiVertex.position.x =  uiVertex.position.x * curve.Evaluate(characterData.Progress);
        }
    }
}
