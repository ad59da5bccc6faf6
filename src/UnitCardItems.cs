/*
 * Runs the unit card's three equipment buttons for UnitCard.CURRENT: weapon, accessory and
 * consumable, in that order, matching button index. Awake caches each button's Overlay and
 * Cooldown children. Each frame Update refreshes sprites and visibility when the unit changes,
 * then handles every slot. It shows the cooldown, dims the slot while cooling or while the ability
 * buffer runs, and sends hovered items to UnitCardDetails. A click on a usable item either starts
 * aiming it or switches firing mode; a click on an unusable item plays a deny sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitCardItems : MonoBehaviour
{
    [SerializeField] private unit prevCurrent;
    private UnitCard parent;
    public List<menuButton> buttons;

    private List<SpriteRenderer> buttonOverlays;
    private List<TextMesh> cooldowns;
    /// <summary>
    /// Indexed by slot; shown only while that slot's button object is inactive, and only updated
    /// for filled slots.
    /// </summary>
    public SpriteRenderer[] underIcon;

    private void Awake()
    {
        parent = transform.parent.GetComponent<UnitCard>();
        buttonOverlays = new List<SpriteRenderer>();
        cooldowns = new List<TextMesh>();
        foreach (menuButton m in buttons)
        {
            buttonOverlays.Add(m.transform.Find("Overlay").GetComponent<SpriteRenderer>());
            buttonOverlays[buttonOverlays.Count - 1].enabled = false;
            cooldowns.Add(m.transform.Find("Cooldown").GetComponent<TextMesh>());
        }
    }

    private void Update()
    {
        if (prevCurrent != UnitCard.CURRENT)
        {
            Refresh();
        }

        if (UnitCard.CURRENT != null)
        {
            unit u = UnitCard.CURRENT;
            // Rebuilt every frame in slot order; buttons beyond the third are treated as empty.
            battleEquipable[] eq = new battleEquipable[] { u.currentWeapon, u.currentAccessory, u.currentConsumable };
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i >= eq.Length || eq[i] == null)
                {
                    buttonOverlays[i].enabled = false;
                    cooldowns[i].text = string.Empty;
                }
                else
                {
                    buttonOverlays[i].enabled = false;
                    if (eq[i].Cooldown() > 0)
                    {
                        cooldowns[i].text = eq[i].Cooldown().ToString();
                    }
                    else
                    {
                        cooldowns[i].text = string.Empty;
                    }
                    buttons[i].active = true;
                    // Unlike the ability buttons, the buffer dims items for units of any team, and
                    // the overlay stays at full scale instead of shrinking.
                    if (eq[i].Cooldown() > 0 || u.abilityBufferTimer > 0)
                    {
                        buttonOverlays[i].enabled = true;
                        buttonOverlays[i].transform.localScale = Vector3.one;
                    }
                    if (buttons[i].MouseOver())
                    {
                        UnitCardDetails.Set(eq[i]);
                    }
                    if (buttons[i].ClickOff())
                    {
                        fgm.inst.StartCoroutine(tools.FlickerObject(buttons[i].gameObject, false));
                        buttons[i].ResetState();
                        if (eq[i].usable)
                        {
                            buttons[i].ResetState();
                            // Firing mode switches only when the unit is aiming a useItem for this
                            // same item; otherwise TryAiming starts aiming it.
                            if (u.aimingPower != null && u.aimingPower as useItem != null && ((useItem)u.aimingPower).toUse == eq[i])
                            {
                                u.aimingPower.SwitchFiringMode();
                            }
                            else
                            {
                                u.TryAiming(eq[i]);
                            }
                        }
                        else soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
                    }
                    // The overlay's matchParentSprite runs only while the overlay itself is shown.
                    buttonOverlays[i].GetComponent<matchParentSprite>().enabled = buttonOverlays[i].enabled;
                    underIcon[i].enabled = !buttons[i].gameObject.activeSelf;
                }
            }
        }
    }

    /// <summary>
    /// A null unit returns early and leaves the buttons untouched; filled slots take their sprite
    /// from the item itself.
    /// </summary>
    void Refresh()
    {
        prevCurrent = UnitCard.CURRENT;
        if (prevCurrent == null) return;
        unit u = prevCurrent;
        battleEquipable[] eq = new battleEquipable[] { u.currentWeapon, u.currentAccessory, u.currentConsumable };
        for (int i = 0; i < buttons.Count; i++)
        {
            if (i >= eq.Length || eq[i] == null)
            {
                buttons[i].gameObject.SetActive(false);
            }
            else
            {
                buttons[i].gameObject.SetActive(true);
                buttons[i].GetComponent<SpriteRenderer>().sprite = eq[i].FindSprite();
            }
        }
    }
}
