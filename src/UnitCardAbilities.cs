/*
 * Drives the unit card's ability buttons for whichever unit UnitCard.CURRENT holds. Awake caches
 * four children for each button, and all of these lists share the button index, which is also the
 * unit's power slot. Each frame Update calls Refresh when the shown unit changes, then sets
 * cooldown text and dimming overlays for every slot. It also passes hovered powers to
 * UnitCardDetails, turns clicks into aiming or firing-mode switches, and toggles the aim and
 * disclosure particles. DoFlash lets other code flash the button of a given ability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitCardAbilities : MonoBehaviour
{
    /// <summary>
    /// Last unit drawn; Update compares it with UnitCard.CURRENT so Refresh runs only when the
    /// selection changes.
    /// </summary>
    [SerializeField] private unit prevCurrent;
    private UnitCard parent;
    public List<menuButton> buttons;

    private List<SpriteRenderer> buttonOverlays;
    private List<TextMesh> cooldowns;

    private List<ParticleSystem> useParticles;
    private List<ParticleSystem> aimParticles;

    public static UnitCardAbilities inst;

    /// <summary>
    /// Finds the first slot holding ability a, makes u the card's current unit and spawns a flash
    /// on that slot's button; if u has no such power, nothing changes.
    /// </summary>
    public void DoFlash(ability a, unit u)
    {
        for (int i = 0; i < u.powers.Length; i++)
        {
            if (u.powers[i] == a)
            {
                UnitCard.CURRENT = u;
                Flash(buttons[i].gameObject, true, Vector3.zero);
                break;
            }
        }
    }

    private void Awake()
    {
        inst = this;
        parent = transform.parent.GetComponent<UnitCard>();
        buttonOverlays = new List<SpriteRenderer>();
        cooldowns = new List<TextMesh>();
        useParticles = new List<ParticleSystem>();
        aimParticles = new List<ParticleSystem>();
        // Each button needs children named Overlay, Cooldown, UseParticles and AimParticles, or
        // Find returns null and GetComponent throws a NullReferenceException.
        foreach(menuButton m in buttons)
        {
            buttonOverlays.Add(m.transform.Find("Overlay").GetComponent<SpriteRenderer>());
            cooldowns.Add(m.transform.Find("Cooldown").GetComponent<TextMesh>());
            useParticles.Add(m.transform.Find("UseParticles").GetComponent<ParticleSystem>());
            aimParticles.Add(m.transform.Find("AimParticles").GetComponent<ParticleSystem>());
            // Particles start hidden; Update turns them on per slot.
            useParticles[useParticles.Count - 1].gameObject.SetActive(false);
            aimParticles[aimParticles.Count - 1].gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Refresh runs first so button visibility and sprites match the new unit before this
        // frame's per-slot pass.
        if(prevCurrent != UnitCard.CURRENT)
        {
            Refresh();
        }

        if (UnitCard.CURRENT != null)
        {
            unit u = UnitCard.CURRENT;
            for (int i = 0; i < buttons.Count; i++)
            {
                // Slots past the unit's power count, or empty slots, get no overlay or number;
                // Refresh has already hidden their buttons.
                if (i >= u.powers.Length || u.powers[i] == null)
                {
                    buttonOverlays[i].enabled = false;
                    cooldowns[i].text = string.Empty;
                }
                else
                {
                    bool disclose = false;
                    buttonOverlays[i].enabled = false;
                    if (u.cooldowns[i] > 0)
                    {
                        cooldowns[i].text = u.cooldowns[i].ToString();
                    }
                    else
                    {
                        cooldowns[i].text = string.Empty;
                    }
                    // && binds tighter than ||, so the buffer timer dims a slot only for units on
                    // the player's team, while cooldown or a disabled power dims it for any unit.
                    if (u.cooldowns[i] > 0 || u.team == player.Team() && u.abilityBufferTimer > 0 || !u.powers[i].enabled)
                    {
                        buttonOverlays[i].enabled = true;
                        if (u.abilityBufferTimer > 0)
                        {
                            // The overlay shrinks as the buffer runs out: with abilityBufferTimer
                            // 0.5 and totalBufferTimer 2, the height is 8 * 0.25 = 2.
                            buttonOverlays[i].transform.localScale = new Vector3(8, 8 * (u.abilityBufferTimer / u.totalBufferTimer), 1);
                        }
                        else
                        {
                            buttonOverlays[i].transform.localScale = new Vector3(8, 8, 1);
                        }
                    }
                    if (buttons[i].MouseOver())
                    {
                        UnitCardDetails.Set(u.powers[i]);
                    }
                    if (buttons[i].ClickOff())
                    {
                        fgm.inst.StartCoroutine(tools.FlickerObject(buttons[i].gameObject, false));
                        buttons[i].ResetState();
                        // Clicking the power already being aimed switches its firing mode;
                        // clicking any other power flashes only if TryAiming accepts it.
                        if (u.aimingPower != null && u.aimingPower == u.powers[i])
                        {
                            DoFlash(u.powers[i], u);
                            u.aimingPower.SwitchFiringMode();
                        }
                        else if (u.TryAiming(i))
                        {
                            DoFlash(u.powers[i], u);
                        }
                    }
                    // While the details panel shows a weapon, this overrides the earlier overlay:
                    // each power that cannot use that weapon type gets a full-size overlay.
                    if (UnitCardDetails.inst.Current() != null)
                    {
                        object o = UnitCardDetails.inst.Current();
                        if (o is battleWeapon)
                        {
                            battleWeapon weapon = (battleWeapon)o;
                            buttonOverlays[i].transform.localScale = Vector3.one * 8;
                            if (u.powers[i].weapons.Contains(weapon.wepType))
                            {
                                buttonOverlays[i].enabled = false;
                            }
                            else
                            {
                                buttonOverlays[i].enabled = true;
                            }
                        }
                    }
                    

                    // Use particles mark powers the unit has planned, but only while it discloses
                    // its actions.
                    if (u.DiscloseActions() && u.AbilitiesPlanned().Contains(u.powers[i])) disclose = true;
                    aimParticles[i].gameObject.SetActive(u.aimingPower == u.powers[i]);
                    useParticles[i].gameObject.SetActive(disclose);
                }
            }
        }
    }

    /// <summary>
    /// Spawns the SelectFlashThin prefab as a child of g, offset by displace and -5 on z; when
    /// parent is false it is detached after placement, so it keeps that spot instead of following
    /// g.
    /// </summary>
    GameObject Flash(GameObject g, bool parent, Vector3 displace)
    {
        GameObject newParticle = tools.CreateFromResources("SelectFlashThin");
        newParticle.transform.parent = g.transform;
        newParticle.transform.localPosition = displace + new Vector3(0, 0, -5);
        if (!parent) newParticle.transform.parent = null;
        return newParticle;
    }

    /// <summary>
    /// A null unit returns early and leaves the buttons as they were; otherwise the sprite for each
    /// filled slot is loaded by the power's name from abilityArt/16.
    /// </summary>
    void Refresh()
    {
        prevCurrent = UnitCard.CURRENT;
        if (prevCurrent == null) return;
        unit u = prevCurrent;
        for (int i = 0; i < buttons.Count; i++)
        {
            if (i >= u.powers.Length || u.powers[i] == null)
            {
                buttons[i].gameObject.SetActive(false);
            }
            else
            {
                buttons[i].gameObject.SetActive(true);
                buttons[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("abilityArt/16/" + u.powers[i].name);
            }
        }
    }
}
