/*
 * Scales vertex x and y about the mesh origin by a curve value taken at the character's progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/Scale")]
    public class ScaleModifier : VertexModifier
    {
        [SerializeField] 
        private AnimationCurve curve = new AnimationCurve(new Keyframe[]{new Keyframe(0f,1f)});
        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {
            uiVertex.position.y = curve.Evaluate(characterData.Progress) * uiVertex.position.y;
            uiVertex.position.x = curve.Evaluate(characterData.Progress) * uiVertex.position.x;
        }
    }
}
