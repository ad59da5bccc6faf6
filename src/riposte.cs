using UnityEngine;

/// <summary>
/// While acting, every hit that comes from a unit is deflected instead of damaged, and the attacker
/// is knocked away. This lasts until the timer runs out or Stop is called.
/// </summary>
public class riposte : ability {
    //-----DO OVERRIDES BELOW HERE-------
    // run the code here for when player first gets ability
    // this is different from Reset(), which is for when a match starts
    private float timer = 7f;
    private float fullTimer = 15f;
    private float sweetTimer;
    private float sweetFullTimer = 1f;
    private SpriteRenderer sr;
    private bool alreadyFired;
    private SpriteRenderer aura;

    private float knockBackVelocity = 20f;
    private float knockUpVelocity = 10f;
    private float rad = 8f;
    private bool acting;
    private unit[] alreadyHit;
    private int numHit;

    public riposte () {
        code = 10;
        totalCooldown = 4;
        name = "Riposte";
        description = "Unit parries all\nincoming attacks\nfor the remainder\nof the turn.";
        
        
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        parent.aimingPower = this;
        FinishAiming();
    }

    public override void Reset () {
        ignoreForContinue = true;
        acting = false;
        alreadyFired = false;
        guard = true;
        // The spin sprite and aura are created only once and then reused across matches. Later
        // Resets only re-parent and hide them.
        if (sr == null) {
            GameObject reticle = Object.Instantiate(abilityPrefabs.inst.spinReticle) as GameObject;
            sr = reticle.GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0, 8f, 0);
        }
        // Parenting to drawBody when it exists makes the sprite follow the drawn body, not just
        // the unit's root transform.
        if (parent.drawer.drawBody != null) {
            sr.transform.parent = parent.drawer.drawBody;
        } else {
            sr.transform.parent = parent.transform;
        }

        if (aura == null) {
            GameObject reticle = Object.Instantiate(abilityPrefabs.inst.parryAura) as GameObject;
            aura = reticle.GetComponent<SpriteRenderer>();
            if (parent.drawer.drawBody != null) {
                aura.transform.parent = parent.drawer.drawBody;
            } else {
                aura.transform.parent = parent.transform;
            }
            aura.transform.localPosition = new Vector3(0, 6f, 0);
        }

        sr.GetComponent<Renderer>().enabled = false;
        aura.GetComponent<Renderer>().enabled = false;

        code = 10;
        totalCooldown = 4;
        name = "Riposte";
        description = "Unit parries all\nincoming attacks\nfor the remainder\nof the turn.";
        canUseAuto = false;
        canUseAdjusted = false;
        noMoveAfterCast = false;
        damage = 0;
    }

    // called if the player right-clicks once this is selected --
    // should turn off anything you need, like reticles or sprites
    public override void CancelAim () {
        sr.GetComponent<Renderer>().enabled = false;
    }

    // This functions as an Update() call. It doesn't have to, and the script will function
    // with an update call too, but this is called when the player is aiming this ability.
    // originally this was used to update the reticle to face the mouse, but now that the
    // reticles face outwards of their parent property, this is not necessary.
    public override void AimUpdate () {
        sr.GetComponent<Renderer>().enabled = true;
        if (unit.mouseClick && !uiCam.overlapGUI) {
            FinishAiming();
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    // This is where you should run all your code that plays on right-click of the ability.
    public override void StartAbility () {
        numHit = 0;
        // This fixed buffer holds up to 150 distinct enemy units per cast. It is rebuilt on every
        // cast, so the list never carries over between casts.
        alreadyHit = new unit[150];
        acting = true;
        timer = fullTimer;
        sweetTimer = sweetFullTimer;
        aura.GetComponent<Renderer>().enabled = true;
    }

    public override void ActUpdate () {
        timer -= unit.fdt();
        // The sweet window counts down from sweetFullTimer, so only a hit landing within that
        // time counts as a perfect block.
        sweetTimer -= unit.fdt();

        // The caster's knockback is zeroed every frame, so the caster holds position while
        // parrying.
        parent.SetKnockBackVelocity(Vector2.zero);

        Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, rad, abilityPrefabs.inst.justHitBoxMask);
        for (int i = 0; i < cols.Length; i++) {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u.team != parent.team) {
                if (!AlreadyHitUnit(u)) {
                    // Each enemy is stored once, no matter how many frames it overlaps the circle.
                    alreadyHit[numHit] = u;
                    numHit += 1;
                }
            }
        }

        // The timer is clamped to 0 before the act finishes. The act ends when the timer drops
        // below 0, about fullTimer seconds of fdt time (15) after the cast starts.
        if (timer < 0) {
            timer = 0;
            acting = false;
            aura.GetComponent<Renderer>().enabled = false;
            parent.FinishActAbility();
        }
    }

    bool AlreadyHitUnit(unit u) {
        for (int i = 0; i < numHit; i++) {
            if (u == alreadyHit[i]) {
                return true;
            }
        }
        return false;
    }

    public override void Stop () {
        timer = 0;
        aura.GetComponent<Renderer>().enabled = false;
    }

    void Hit (unit attacker) {
        manager.Pause(0.03f);
        // Knockback scales with damage/2. Reset sets damage to 0, so while damage stays 0 this
        // gives no knockback.
        attacker.SetKnockBackVelocity((attacker.truePos-parent.truePos).normalized*knockBackVelocity*(damage/2f));
        attacker.SetKnockUpVelocity(knockUpVelocity*damage/2f);
        Vector2 direction = (attacker.truePos - parent.truePos).normalized;



        int numGos = 10;
        for (int x = 0; x < numGos; x += 1) {
            GameObject explosion = Object.Instantiate(abilityPrefabs.inst.parryEx) as GameObject;
            explosion.transform.position = tools.RoundVector(attacker.truePos + new Vector2(0, 7f) + direction*2*(x-5), -50f);
            explosion.transform.localScale = new Vector3(2, 2, 2);
            // With numGos 10, numGos/5 is 2, so the start frames go 5,4,4,3,…,1. This staggers the
            // animations along the line.
            explosion.GetComponent<anim2D>().currentFrame = (numGos-x)/(numGos/5);
        }

        Object.Instantiate(Resources.Load("blockadeFlash"), parent.transform.position + new Vector3(0, 7), Quaternion.identity);

        // this is a block particle effect
        GameObject addOn = Object.Instantiate(Resources.Load("blockadeParticles")) as GameObject;
        addOn.transform.parent = attacker.drawer.drawBody;
        addOn.transform.localPosition = new Vector3(0,0, .1f);

        GameObject thing = Object.Instantiate(abilityPrefabs.inst.parryHit) as GameObject;
        thing.transform.position = tools.RoundVector((attacker.truePos + parent.truePos)/2+ new Vector2(0, 7f), -50f);
    }

    public override unit.DamageReturn OnDamage (int dmg, unit attacker) {
        if (acting) {
            // A null attacker skips every effect below and takes normal damage.
            if (attacker == null) { // sometimes ripostes get hit by memeposture
                return unit.DamageReturn.damaged;   // orb doesn't count as an actual unit
            }

            // A multiplier of 1 is a normal parry and 2 is a perfect one. It scales knockback,
            // particle count and particle size.
            int perfectBlock = 1;
            if (sweetTimer > 0) {
                perfectBlock = 2;
            }

            // this is a block particle effect
            GameObject addOn = Object.Instantiate(Resources.Load("blockadeParticles")) as GameObject;
            addOn.transform.parent = attacker.drawer.drawBody;
            addOn.transform.localPosition = new Vector3(0,0, .1f);

            soundPlayer.PlaySound(20);  // parry sound
            Object.Instantiate(Resources.Load("blockadeFlash"), parent.transform.position + new Vector3(0, 7f), Quaternion.identity);
            // if you do a well timed block, we play a sound, make a smoke trail, and do a sweet* particle effect
            if (perfectBlock == 2) {
                soundPlayer.PlaySound(21);  // sweet hit
                GameObject ad = Object.Instantiate(abilityPrefabs.inst.smokeTrail) as GameObject;
                ad.transform.parent = attacker.drawer.drawBody;
                ad.transform.localPosition = new Vector3(0, 3f, .01f);
            }
            // Knockback equals knockBackVelocity × perfectBlock × dmg × 4. For example, a 3-damage
            // hit parried normally gives 20 × 1 × 3 × 4 = 240 away from the caster.
            attacker.SetKnockBackVelocity((attacker.truePos-parent.truePos).normalized*knockBackVelocity*perfectBlock*dmg*12f/3f);
            attacker.SetKnockUpVelocity(knockUpVelocity*perfectBlock*dmg*12f/3f);
            camScript.inst.StartRumble(3, 0.5f, 30);

            Vector2 direction = (attacker.truePos - parent.truePos).normalized;


            int numGos = 10*perfectBlock;
            for (int x = 0; x < numGos; x += 1) {
                GameObject explosion = Object.Instantiate(abilityPrefabs.inst.parryEx) as GameObject;
                explosion.transform.position = tools.RoundVector(attacker.truePos + new Vector2(0, 7f) + direction*2*(x-5), -50f);
                explosion.transform.localScale = new Vector3(2*perfectBlock, 2*perfectBlock, 2*perfectBlock);
                // For a perfect block, numGos is 20 and numGos/5 is 4, so the start frames still
                // fall in the range 5 to 1.
                explosion.GetComponent<anim2D>().currentFrame = (numGos-x)/(numGos/5);
            }
            
            GameObject thing = Object.Instantiate(abilityPrefabs.inst.parryHit) as GameObject;
            thing.transform.position = tools.RoundVector((attacker.truePos + parent.truePos)/2+ new Vector2(0, 7f), -50f);

            if (perfectBlock == 2) {
                thing = Object.Instantiate(abilityPrefabs.inst.parrySweet) as GameObject;
                thing.transform.position = tools.RoundVector((attacker.truePos + parent.truePos)/2+ new Vector2(0, 7f), -50f);
            }

            // Returning deflected tells the caller the damage did not land.
            return unit.DamageReturn.deflected;
        } else {
            return unit.DamageReturn.damaged;
        }
    }
    
}
