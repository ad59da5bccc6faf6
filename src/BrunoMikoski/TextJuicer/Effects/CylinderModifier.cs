/*
 * Bends vertices around a cylinder whose radius grows with progress, so the text unrolls flat as
 * progress nears 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrunoMikoski.TextJuicer.Effects
{
    [AddComponentMenu("UI/Text Juicer/Effects/Cylinder")]
    public class CylinderModifier : VertexModifier
    {
        [SerializeField]
        private float radius = 10;
        
        public override void Apply(CharacterData characterData, ref UIVertex uiVertex)
        {
            // The x position is treated as arc length, so dividing it by the radius gives an angle
            // in radians.
            float angle = uiVertex.position.x;
            // The minimum of 1 keeps the divisor nonzero when progress is 0. Example: with radius
            // 10 and progress 0.5, the radius is 5.
            float currentRadius = Mathf.Clamp(radius * characterData.Progress, 1f, radius);
            uiVertex.position.z = -currentRadius * Mathf.Cos(angle / currentRadius);
            uiVertex.position.x = currentRadius * Mathf.Sin(angle / currentRadius);
        }
    }
}
