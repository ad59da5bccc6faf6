/*
 * Hover panel that shows an ability, item or unit. Each Set call reactivates the panel and resets
 * a 0.04 second timer, and Update hides the panel once that timer drops below zero. The panel
 * therefore stays up only while some caller keeps calling Set each frame, as the card buttons do
 * on mouse-over. Current returns the shown object only while the panel is visible;
 * UnitCardAbilities reads it to mark powers that cannot use a hovered weapon.
 */
using UnityEngine;

public class UnitCardDetails : MonoBehaviour
{
    private object previous;
    public abilityDisplay abilityItemDisplay;
    public UnitDetailsDisplay unitDisplay;
    private float timer;

    public static UnitCardDetails inst;

    public object Current()
    {
        if (!gameObject.activeSelf) return null;
        return previous;
    }

    private void Awake()
    {
    }

    public static void Set(object o)
    {
        // No details appear while the selected unit is aiming a power.
        if (PreventShow()) return;
        if (inst == null) return;
        inst.SetNonStatic(o);
    }

    public static bool PreventShow()
    {
        return player.inst.selected != null && player.inst.selected.aimingPower != null;
    }

    public void SetNonStatic(object o)
    {
        this.gameObject.SetActive(true);
        timer = 0.04f;
        // The timer is reset before this check, so repeated calls for the same object keep the
        // panel alive without rebuilding it.
        if (o == previous) return;
        Clear();
        if (o is ability)
        {
            abilityItemDisplay.gameObject.SetActive(true);
            abilityItemDisplay.SetAbility((ability)o);
        }
        else if (o is battleEquipable)
        {
            abilityItemDisplay.gameObject.SetActive(true);
            abilityItemDisplay.SetItem((battleEquipable)o);
        }
        else if (o is unit)
        {
            unitDisplay.gameObject.SetActive(true);
            unitDisplay.Set((unit)o);
        }
        previous = o;
    }

    private void Update()
    {
        // inst is assigned here rather than in Awake, so static Set calls do nothing until this
        // panel's first Update has run.
        if(inst == null)
        {
            inst = this;
        }
        if(timer < 0)
        {
            this.gameObject.SetActive(false);
        }
        timer -= Time.deltaTime;
    }

    void Clear()
    {
        abilityItemDisplay.gameObject.SetActive(false);
        unitDisplay.gameObject.SetActive(false);
    }
}
