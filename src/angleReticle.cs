/*
 * Places two ability reticles on either side of this object. Each one rotates this object's offset
 * from the parent's pivot, one by plus and one by minus half the angle, so together they mark the
 * two edges of an angular spread.
 */
using UnityEngine;

public class angleReticle : MonoBehaviour {

    public unit parent;
    public Vector2 parentDisp;
    public float angle;

    public abilityReticle one;
    public abilityReticle two;

    void Update()
    {
        // Parent and offset are copied down every frame so both reticles track this object's
        // current settings.
        one.parent = parent;
        two.parent = parent;
        one.parentDisp = parentDisp;
        two.parentDisp = parentDisp;
        if (parent != null)
        {
            // The displacement term subtracts parent.truePos and parentDisp.
            one.transform.position = parent.truePos + parentDisp + ((Vector2)transform.position - parent.truePos - parentDisp).Rotate( + angle / 2);
            two.transform.position = parent.truePos + parentDisp + ((Vector2)transform.position - parent.truePos - parentDisp).Rotate(-angle / 2);
        }
        else
        {
            // With no parent, both reticles are parked far off-screen rather than hidden.
            one.transform.position = new Vector3(-10000, 0, 0);
            two.transform.position = new Vector3(-10000, 0, 0);
        }
    }
}
