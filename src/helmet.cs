/*
 * Shows a helmet sprite chosen by the man's helmetType, swapped between front and back as the unit
 * turns. Type -1, or no man, leaves the sprite empty and Update idle.
 */
using UnityEngine;

public class helmet : MonoBehaviour
{
    bool facingUp;
    public unit parent;
    public man manParent;

    public Sprite[] fronts;
    public Sprite[] backs;

    bool active;

    void Start()
    {
        if (parent != null)
        {
            // With a parent, its repMan replaces any manParent set beforehand.
            manParent = parent.repMan;
        }
        if (manParent != null && manParent.helmetType != -1)
        {
            GetComponent<SpriteRenderer>().sprite = fronts[manParent.helmetType];
            active = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = null;
            active = false;
        }
    }

    void Update()
    {
        if (parent != null && active)
        {
            // facingUp starts false, matching the front sprite from Start, so only a change in
            // direction swaps sprites.
            if (parent.facingUp != facingUp)
            {
                facingUp = parent.facingUp;
                if (facingUp)
                {
                    GetComponent<SpriteRenderer>().sprite = backs[manParent.helmetType];
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = fronts[manParent.helmetType];
                }
            }
        }
    }
}
