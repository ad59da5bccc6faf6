/*
 * Jitters each vertex horizontally by a random amount. The amount's range is scaled by a curve
 * evaluated at the character's progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/Glitch")]
    public class GlitchModifier : VertexModifier
    {

        [SerializeField]
        private float rangeAmount = 10f;
        [SerializeField] 
        private AnimationCurve forceCurve;

        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {            
            float randomRange = rangeAmount * forceCurve.Evaluate(characterData.Progress);
            // A fresh random offset is drawn on every call, within plus or minus rangeAmount times
            // the curve value.
            uiVertex.position.x = uiVertex.position.x + UnityEngine.Random.Range(-randomRange, randomRange);
        }
    }
}
