/*
 * Shows key hints over the selected unit's four power slots, with each hint visible only if that
 * slot's power can be used. With no selection, every hint is hidden. In joystick mode the keyboard
 * hints are hidden. Holding the right trigger past its threshold then shows the E and R hints for
 * slots 2 and 3. Otherwise it shows Q and W for slots 0 and 1, plus an RT hint when slot 2 or 3 is
 * usable. In keyboard mode the joystick hints are hidden and the Q, W, E and R objects follow
 * slots 0 to 3.
 */
using UnityEngine;

public class UnitCardAbilityButtonOverlays : MonoBehaviour
{
    public GameObject Q;
    public GameObject W;
    public GameObject E;
    public GameObject R;
    public SpriteRenderer JoyQ;
    public SpriteRenderer JoyW;
    public SpriteRenderer JoyE;
    public SpriteRenderer JoyR;
    public SpriteRenderer JoyRT;
    private void Update()
    {
        unit u = player.inst.selected;
        if (u == null)
        {
            Q.SetActive(false);
            W.SetActive(false);
            E.SetActive(false);
            R.SetActive(false);

            JoyQ.enabled = false;
            JoyW.enabled = false;
            JoyE.enabled = false;
            JoyR.enabled = false;
            JoyRT.enabled = false;
            return;
        }

        if (JoystickSupport.ACTIVE)
        {
            Q.SetActive(false);
            W.SetActive(false);
            E.SetActive(false);
            R.SetActive(false);

            // With the trigger held, slots 2 and 3 are already on the face hints, so the RT prompt
            // hides.
            if (JoystickSupport.ALT_POWERS_TRIGGER_THRESHOLD < Input.GetAxis("Joy RT"))
            {
                JoyRT.enabled = false;
                JoyE.enabled = u.CanUsePower(2);
                JoyR.enabled = u.CanUsePower(3);

                JoyQ.enabled = false;
                JoyW.enabled = false;
            }
            else
            {
                JoyRT.enabled = u.CanUsePower(2) || u.CanUsePower(3);
                JoyQ.enabled = u.CanUsePower(0);
                JoyW.enabled = u.CanUsePower(1);

                JoyE.enabled = false;
                JoyR.enabled = false;
            }
            return;
        }
        JoyQ.enabled = false;
        JoyW.enabled = false;
        JoyE.enabled = false;
        JoyR.enabled = false;
        JoyRT.enabled = false;

        Q.SetActive(u.CanUsePower(0));
        W.SetActive(u.CanUsePower(1));
        E.SetActive(u.CanUsePower(2));
        R.SetActive(u.CanUsePower(3));
    }

    bool HasPower(unit u, int i)
    {
        if (u.powers.Length <= i) return false;
        if (u.powers[i] == null) return false;
        return true;
    }
}
