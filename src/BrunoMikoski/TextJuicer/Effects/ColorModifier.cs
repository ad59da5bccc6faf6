/*
 * Blends each vertex's color toward a palette color picked by the character's order. The blend
 * weight comes from a curve driven by progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/Color")]
    public class ColorModifier : VertexModifier
    {
        [SerializeField]
        private Color[] colors;
        [SerializeField]
        private AnimationCurve curve = new AnimationCurve(new Keyframe[]{new Keyframe(0f,0f)});

        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {
            // The palette cycles by order. With 3 colors, order 4 uses colors[1]. An empty array
            // makes the modulo divide by zero.
            var resultantColor = colors[characterData.Order % colors.Length];
            Color currentColor = uiVertex.color;
            resultantColor = resultantColor * curve.Evaluate(characterData.Progress);
            
            currentColor = currentColor * (1f-curve.Evaluate(characterData.Progress));
            
            // With a curve value of 0.25, the result is 75% of the vertex color plus 25% of the
            // palette color, alpha included.
            uiVertex.color = currentColor + resultantColor;
        }
    }
}
