/*
 * Makes the unit stealthed without choosing a target. While aiming, a marker sprite is shown above
 * the unit, and a click finishes aiming. StartAbility plays the smoke and sound, sets
 * parent.stealthed, adds two to turnsToUnstealth and ends the action in the same call. NewTurn
 * then marks a stealthed unit to unstealth at turn end.
 */
using UnityEngine;

public class sneak : ability
{
    bool activated;
    bool unstealthOnTurnEnd;

    /// <summary>
    /// Casting costs no movement and still allows moving and using another ability afterward.
    /// </summary>
    public override void SetStats(man m)
    {
        totalCooldown = 3;
        guard = true;
        canUseAuto = false;
        canUseAdjusted = false;
        noMoveAfterCast = false;
        expendsMove = false;
        canUseAbilityAfterward = true;
        noMoveAfterCast = false;
    }


    public sneak()
    {
        code = allObjects.SNEAK;
        totalCooldown = 3;
        name = "Sneak";
        expendsMove = false;
        description = "Unit becomes stealthed\nuntil the end of their\nnext turn.";

    }

    SpriteRenderer sr;
    /// <summary>
    /// Creates the marker once from the spin reticle prefab, 8 units above the unit. It is parented
    /// to the draw body when there is one, else to the unit, so it follows the unit, and it starts
    /// hidden.
    /// </summary>
    public override void Reset()
    {
        if (sr == null)
        {
            sr = Object.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0, 8f, 0);
        }

        if (parent.drawer.drawBody != null)
        {
            sr.transform.parent = parent.drawer.drawBody;
        }
        else
        {
            sr.transform.parent = parent.transform;
        }

        sr.GetComponent<Renderer>().enabled = false;

        unstealths = false;
    }

    public override void CancelAim()
    {
        sr.GetComponent<Renderer>().enabled = false;
    }



    public override void AimUpdate()
    {
        sr.GetComponent<Renderer>().enabled = true;
        if (unit.mouseClick && !uiCam.overlapGUI)
        {
            FinishAiming();
            sr.GetComponent<Renderer>().enabled = false;
        }
    }


    float timer = 0.5f;
    float fullTimer = 0.5f;

    public override void StartAbility()
    {
        GameObject g = Object.Instantiate(Resources.Load("sneakSmoke")) as GameObject;
        g.transform.position = (parent.drawer.drawBody != null ? parent.drawer.drawBody.position : parent.transform.position) + new Vector3(0, 4, 0);
        soundPlayer.PlayFromResources("sounds/sneak", 1f, 1f);

        parent.stealthed = true;
        timer = fullTimer;
        activated = true;


        // Adds rather than sets, so casting again while stealthed extends the count.
        parent.turnsToUnstealth+=2;
        parent.FinishActAbility(false);
    }

    /// <summary>
    /// Applies only if the unit is still stealthed when its new turn starts.
    /// </summary>
    public override void NewTurn()
    {
        if (parent.stealthed)
        {
            activated = false;
            unstealthOnTurnEnd = true;
        }
    }

    public override void EndAct()
    {
    }

    /// <summary>
    /// Counts down from fullTimer while acting; Stop sets it straight to zero.
    /// </summary>
    public override void ActUpdate()
    {
        timer -= unit.fdt();
    }

    public override void Stop()
    {
        timer = 0;
    }
    /// <summary>
    /// Never absorbs or changes damage while this ability is active.
    /// </summary>
    public override unit.DamageReturn OnDamage(int dmg, unit attacker)
    {
        return unit.DamageReturn.damaged;
    }
}
