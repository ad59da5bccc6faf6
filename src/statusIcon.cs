/*
 * Shows a sprite over a unit's health bar only after a half-second start delay and only while
 * manager state is 0. The unit must also have at least one power, and every power it has must
 * still be on cooldown. The unit is found through the healthBar on the parent transform the first
 * time it is missing.
 */
using UnityEngine;

public class statusIcon : MonoBehaviour
{
    public enum effect { disarmed, stunned };
    public effect type;
    public unit parent;
    bool showing;
    bool prev;
    SpriteRenderer sr;
    float timer = 1;
    float tt = 0.50f;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        showing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(tt > 0)
        {
            // The icon stays hidden until tt counts down past zero.
            tt -= unit.dt();
            showing = false;
            return;
        }
        showing = true;
        if(manager.GetCurrentState() != 0)
        {
            showing = false;
        }
        if(parent == null)
        {
            // The icon stays hidden on the frame the parent is looked up.
            parent = transform.parent.GetComponent<healthBar>().parent;
            showing = false;
        }
        else
        {
            // Check if has active powers
            bool hasPowers = false;
            for(int i = 0; i < parent.powers.Length; i++)
            {
                if(parent.powers[i] != null)
                {
                    hasPowers = true;
                    break;
                }
            }
            if(!hasPowers)
            {
                showing = false;
            }
            else
            {
                for (int i = 0; i < parent.powers.Length; i++)
                {
                    // Any power that is ready, meaning a cooldown of 0 or less, hides the icon.
                    if(parent.powers[i] != null && parent.cooldowns[i] <= 0)
                    {
                        showing = false;
                        break;
                    }
                }
            }
        }
        sr.enabled = showing;
    }
}
