using UnityEngine;

/// <summary>
/// Heals every unit on the caster's team whose hitbox overlaps a circle around the caster,
/// including the caster when its own hitbox is inside the circle.
/// </summary>
public class rejuvenate : ability {
    //-----DO OVERRIDES BELOW HERE-------
    // run the code here for when player first gets ability
    // this is different from Reset(), which is for when a match starts
    float radius = 32f;
    int healAmount = 5;

    public rejuvenate () {
        Reset();
    }

    public override void Reset()
    {
        isHeal = true;
        code = 20;
        totalCooldown = 3;
        name = "Rejuvenate";
        canUseAuto = false;
        canUseAdjusted = false;
        unstealths = false;
        description = "Unit heals allies around it.";
        radius = 32f;
        healAmount = 5;
    }
    // called if the player right-clicks once this is selected --
    // should turn off anything you need, like reticles or sprites
    public override void CancelAim () {
        if (reticle != null) {
            reticle.gameObject.SetActive(false);
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<radialReticle>().parent = null;
            reticle.GetComponent<radialReticle>().radius = radius;
        }
    }

    // This functions as an Update() call. It doesn't have to, and the script will function
    // with an update call too, but this is called when the player is aiming this ability.
    // originally this was used to update the reticle to face the mouse, but now that the
    // reticles face outwards of their parent property, this is not necessary.
    public override void AimUpdate () {
        SetReticle (1, 0, 0);

        // The reticle follows the caster each frame. The -80 z keeps it on a fixed depth layer
        // while x and y are rounded.
        reticle.transform.position = tools.RoundVector(parent.truePos, -80f);
        reticle.GetComponent<radialReticle>().radius = radius;
        if (unit.mouseClick && !uiCam.overlapGUI) {
            FinishAiming();
            if (reticle != null) {
		        reticle.gameObject.SetActive(false);
                reticle.transform.position = new Vector3(-10000, 0, 0);
                reticle.GetComponent<radialReticle>().parent = null;reticle.GetComponent<radialReticle>().radius = radius;
            }
        }
    }

    // This is where you should run all your code that plays on right-click of the ability.
    public override void StartAbility () {
        GameObject addOn = Object.Instantiate(Resources.Load("clericHeal")) as GameObject;
        addOn.transform.position = parent.transform.position;

        soundPlayer.PlayFromResources("sounds/clericheal", 1, 1);

        // The query only finds colliders on the hitbox mask. Each hit collider is expected to sit
        // under a unit object, so the code reads the unit from its parent transform.
        Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, radius, abilityPrefabs.inst.justHitBoxMask);

        bool playedSound = false;

        for (int i = 0; i < cols.Length; i++) {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u != null) {
                if (u.team == parent.team) {
                    u.HealWithEffect(healAmount);
                    
                    // The sound plays once per cast however many allies are healed. No sound plays
                    // if no ally is in range.
                    if (!playedSound) {
                        playedSound = true;
                        soundPlayer.PlaySound(26);
                    }
                }
            }
        }
        camScript.inst.StartRumble(25, 2f, 30);

        // This ends the act in the same call, so the heal resolves instantly and takes no time in
        // ActUpdate.
        parent.FinishActAbility();

    }
}
