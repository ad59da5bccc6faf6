/*
 * Defines battle items as subclasses of battleAccessory (passive equipment) and battleConsumable
 * (usable items), plus a factory that builds any of them from a type name. Passive items change
 * incoming or outgoing damage in ReceivingDamage or DealingDamage, either returning a changed
 * amount or applying effects to the units. Usable items run in stages: AimUpdateChild runs while
 * the player aims and calls user.FinishAiming on confirmation, Use starts the effect, and items
 * with an effect over time advance it in ActUpdate until they call self.FinishActAbility. All
 * class names are lowercase, so the factory's ToLower lookup can resolve them by class name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Accessory with a one-in-five chance to cancel a hit completely and throw the attacker back,
/// scaled by the damage that was blocked.
/// </summary>
[System.Serializable]
public class stonependant : battleAccessory {
    public stonependant() {
        name = "Stone Pendant";
        description = "Deflects attacks occasionally.";
        longDescription = "Wearer has a small chance of deflecting damage.";
    }

    public override void Refresh() {}

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {

        // Random.Range with int arguments excludes the upper bound, so it yields 0 to 4 and only
        // the value 1 continues: a 20% chance per hit.
        if (Random.Range(0, 5) != 1) {
            return dmg;
        }

        // The knockback and effects below need an attacking unit, so damage with no attacker is
        // always taken in full.
        if (attacker == null) {
            return dmg;
        }

        float velocity = 10f;
        float upVelocity = 5f;

        GameObject p = Object.Instantiate(Resources.Load<GameObject>("blockadeParticles"));
        p.transform.parent = attacker.drawer.drawBody;
        p.transform.localPosition = new Vector3(0, 0, 0.1f);
        soundPlayer.PlaySound(20);
        GameObject oo = Object.Instantiate(Resources.Load("blockadeFlash"), owner.transform.position + new Vector3(0, 7, 0), Quaternion.identity) as GameObject;
        manager.Pause(0.03f);
        // The push points from the wearer toward the attacker and grows with the blocked damage:
        // for dmg 4 the knockback is 10 * 4 / 2 = 20 and the knock-up is 5 * 4 / 2 = 10.
        attacker.SetKnockBackVelocity((attacker.truePos - owner.truePos).normalized * velocity * dmg/2f);
        attacker.SetKnockUpVelocity(upVelocity * dmg/2f);
        Vector2 origin = (attacker.truePos - owner.truePos).normalized;
        int numInc = 10;
        int incN = 0;
        for (; incN < numInc; incN++) {
            GameObject theEX = Object.Instantiate(abilityPrefabs.inst.parryEx) as GameObject;
            // The position does not depend on incN, so all ten effects stack 8 units from the
            // attacker toward the wearer (origin * 2 * -4), 7 units up.
            theEX.transform.position = tools.RoundVector(attacker.truePos + new Vector2(0, 7) + (origin) * 2f * (float) -4f, -50f);
            theEX.transform.localScale = new Vector3(2, 2, 2);
            // Integer division staggers the starting frames: (10 - incN) / 2 gives 5, 4, 4, 3, 3,
            // 2, 2, 1, 1, 0 as incN runs from 0 to 9.
            theEX.GetComponent<anim2D>().currentFrame = (numInc - incN) / (numInc / 5);
        }
        GameObject theHit = Object.Instantiate(abilityPrefabs.inst.parryHit) as GameObject;
        // The hit flash sits halfway between the two units, raised 7 units like the other effects.
        theHit.transform.position = tools.RoundVector((attacker.truePos + owner.truePos) / 2 + new Vector2(0, 7), -50f);

        // Returning 0 means the wearer takes no damage from this hit.
        return 0;
    }
}

/// <summary>
/// Accessory that caps each incoming hit at 2: a hit of 5 becomes 2, while 1 or 0 pass through
/// unchanged.
/// </summary>
[System.Serializable]
public class loversamulet : battleAccessory {
    public loversamulet() {
        name = "Lover's Amulet";
        description = "Reduces damaging blows to 2.";
        longDescription = "Attacks on the wearer will be reduced to 2, if higher.";
    }

    public override void Refresh() {}

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {
        if (dmg > 2) {return 2;}
        return dmg;
    }
}

/// <summary>
/// Accessory with the same one-in-five roll as the stone pendant, but it makes the wearer dodge
/// instead of pushing the attacker back.
/// </summary>
[System.Serializable]
public class flowercrest : battleAccessory {
    public flowercrest() {
        name = "Flower Crest";
        description = "Dodges attacks occasionally.";
        longDescription = "Wearer has a small chance of avoiding damage.";
    }

    public override void Refresh() {}

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {

        if (Random.Range(0, 5) != 1) {
            return dmg;
        }

        if (attacker == null) {
            return dmg;
        }

        soundPlayer.PlaySound(33);
        // The launch acts on self, the unit stored on the base item, not on the owner parameter:
        // it adds 100 upward and 30 sideways in a random direction from Random.insideUnitCircle.
        self.AddKnockUpVelocity(100);
        self.AddKnockBackVelocity(Random.insideUnitCircle.normalized * 30);
        // Returning 0 together with this flag cancels the hit's damage for the wearer.
        self.overrideToDodge = true;

        return 0;
    }
}

/// <summary>
/// Usable accessory that makes the unit hop and grants 10% more movement budget, move speed and run
/// animation speed each time it is used; the flags let the unit keep moving and acting afterward.
/// </summary>
[System.Serializable]
public class dancingshoes : battleAccessory {
    /// <summary>
    /// Reticle sprite created on the first aim and parented to the unit's draw body so it follows
    /// the unit.
    /// </summary>
    SpriteRenderer sr;
    float drawerBaseFrameSpeed;
    int numHit = 0;
    float smokeTimer;
    float multiplier = 1.1f;
    float hopTime = 0.3f;
    float rad = 16;

    public dancingshoes() {
        usable = true;
        moveAfterUse = true;
        noMoveAfterCast = false;
        canUseAbilityAfterward = true;
        expendsMove = false;
        name = "Dancing Shoes";
        description = "Raises speed and luck for this turn. Can be used repeatedly.";
        longDescription = "Raises speed and luck for this turn. Can be used repeatedly.";
    }

    public override void Refresh() { }

    public override void CancelAim() {
        sr.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// No click is needed: the item confirms during the same call that shows the reticle, so the
    /// reticle is shown and hidden again within that call.
    /// </summary>
    public override void AimUpdateChild() {

        self = user.parent;

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = self.transform.position + new Vector3(0, 8, 0);
            sr.transform.parent = self.drawer.drawBody;
        }

        sr.GetComponent<Renderer>().enabled = true;

        user.FinishAiming();

        sr.GetComponent<Renderer>().enabled = false;
        soundPlayer.PlayFromResources("confirm", 1, 1);


        // The hop's own time is charged first, then the rest is raised by the multiplier. With
        // spendingLeft 10 and SpendingInTime(0.3) of 1, spendingLeft becomes 9, the override total
        // rises by 0.9 and spendingLeft becomes 9.9.
        self.spendingLeft -= self.SpendingInTime(hopTime);
        self.overrideTotalSpending = self.TotalSpending() + self.spendingLeft * (multiplier - 1);
        self.spendingLeft = multiplier * self.spendingLeft;

        // Each use moves the turn clock forward by the 0.3-second hop.
        self.timeIntoTurn += hopTime;
	}

	public override void Use() {
        
        // With constant gravity g, an upward speed of g * t / 2 rises and lands again after t
        // seconds, so the hop lasts exactly hopTime (0.3 s).
        self.status.AddKnockUpVelocity(hopTime * self.status.knockUpGravity / 2);
        drawerBaseFrameSpeed = self.drawer.runFrameTime;
        // Dividing the frame time speeds up the run animation to match the higher speed: 0.1 s per
        // frame becomes about 0.091 s. Repeated uses compound, so two uses give 1.21 times the
        // speed.
        self.drawer.runFrameTime = self.drawer.runFrameTime / multiplier;
        self.moveSpeed = multiplier * self.moveSpeed;

        soundPlayer.PlaySound(26);
        
	}
    

    /// <summary>
    /// The ability stays active until the hop has landed, meaning the unit is no longer knocked up
    /// and has no upward velocity left.
    /// </summary>
    public override void ActUpdate() {
        if (self.status.knockedUp || self.status.knockUpVelocity > 0) { return;}

        self.FinishActAbility(false);
    }
}

/// <summary>
/// Usable accessory that makes the unit hop and stores a damage bonus of 0.25 per use. The bonus is
/// added to the next hit dealt, then cleared.
/// </summary>
[System.Serializable]
public class cavalierboots : battleAccessory {
    SpriteRenderer sr;
    /// <summary>
    /// Accumulated bonus; it is cleared at the start of each acting phase and after every hit
    /// dealt.
    /// </summary>
    float multiplier = 0;
    float hopTime = 0.3f;

    public cavalierboots() {

        usable = true;
        moveAfterUse = true;
        noMoveAfterCast = false;
        canUseAbilityAfterward = true;
        expendsMove = false;

        name = "Cavalier Boots";
        description = "Unit hops in the air, raising its attack damage slightly. Can be used repeatedly.";
        longDescription = "Unit hops in the air, raising its attack damage slightly.";
    }

    public override void ActingPhase() {
        multiplier = 0;
    }

    public override void CancelAim() {
        sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdateChild() {

        self = user.parent;

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = self.transform.position + new Vector3(0, 8, 0);
            sr.transform.parent = self.drawer.drawBody;
        }

        sr.GetComponent<Renderer>().enabled = true;

        user.FinishAiming();
        // Unlike the dancing shoes, confirming only advances the turn clock; the unit's spending
        // budget is left unchanged.
        self.timeIntoTurn += hopTime;

        sr.GetComponent<Renderer>().enabled = false;
        soundPlayer.PlayFromResources("confirm", 1, 1);
    }

    public override void Use() {
        // Same hop arc as the dancing shoes: an upward speed of hopTime * g / 2 lands after 0.3 s.
        self.status.AddKnockUpVelocity(hopTime * self.status.knockUpGravity / 2);
        multiplier += 0.25f;
        soundPlayer.PlaySound(26);
    }

    public override int DealingDamage(int dmg, unit owner, unit defender) {
        // FloorToInt turns the stored bonus into whole damage: one to three uses (0.25 to 0.75)
        // add nothing, four uses add 1 and eight add 2.
        int newDmg = dmg + Mathf.FloorToInt(multiplier);
        // The bonus is cleared after any hit, so all of it goes into the first hit dealt.
        multiplier = 0;

        return newDmg;
    }

    /// <summary>
    /// The ability ends only once the hop has landed and the unit has no upward velocity left.
    /// </summary>
    public override void ActUpdate() {
        if (self.status.knockedUp || self.status.knockUpVelocity > 0) { return;}

        self.FinishActAbility(false);
    }
}

/// <summary>
/// Accessory with a one-in-five chance to lower a hit by 1, clamped at 0: 3 becomes 2 and 1 becomes
/// 0.
/// </summary>
[System.Serializable]
public class woodshield : battleAccessory {
    public woodshield() {
        name = "Wood Shield";
        description = "Reduces damage occasionally.";
        longDescription = "Wearer has a chance to block 1 damage.";
    }

    public override void Refresh() {}

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {
        if (Random.Range(0, 5) != 1) {
            return dmg;
        }

        // The sound plays on every successful roll, even when the hit was already 0.
        soundPlayer.PlayFromResources("sounds/woodhit", 1, 1);

        dmg = dmg - 1;
        if (dmg <= 0) {
            dmg = 0;
        }

        return dmg;
    }
    
}

/// <summary>
/// Accessory with no damage effect; its only effect is the light object it adds when equipped.
/// </summary>
[System.Serializable]
public class torch : battleAccessory {
    public torch() {
        name = "Torch";
        description = "Emits light in dark places.";
        longDescription = "Emits light in dark places..";
    }

    /// <summary>
    /// The torch object is parented to the owner's draw body at its local origin, so it moves with
    /// the unit's sprite.
    /// </summary>
    public override void Initialize(unit owner) {
        GameObject t = tools.CreateFromResources("unitTorch");
        t.transform.parent = owner.GetDrawBody();
        t.transform.localPosition = Vector3.zero;
    }

    public override void Refresh() {}

}

/// <summary>
/// Accessory whose unstealth handler clears foliage around the unit when it leaves stealth. The
/// size of the cleared area is set by unstealthPower.
/// </summary>
[System.Serializable]
public class firecloak : battleAccessory {
    /// <summary>
    /// Value 0 disables the effect; values 1 to 3 choose larger radii and stronger camera rumble.
    /// </summary>
    public int unstealthPower = 0;

    public firecloak() {
        name = "Fire Cloak";
        description = "User is resistant to fire damage.";
        longDescription = "User is resistant to fire damage.";
    }


    public override void Refresh() { }

    public override void OnUnstealth() {
        // Radii are multiples of 8. Values outside 0 to 3 keep these defaults of 32 inner and 64
        // outer without any rumble.
        float radInner = 8 * 4;
        float radOuter = 8 * 8;
        
        switch (unstealthPower) {
            case 0:
                return;
            case 1:
                radInner = 8 * 2;
                // At power 1 the outer radius is 0, smaller than the inner radius, so the fire
                // pass searches a circle of radius 0.
                radOuter = 8 * 0;
                camScript.inst.StartRumble(2, 0.25f, 30);
                break;
            case 2:
                radInner = 8 * 2;
                radOuter = 8 * 4;
                camScript.inst.StartRumble(3, 0.55f, 30);
                break;
            case 3:
                radInner = 8 * 4;
                radOuter = 8 * 8;
                camScript.inst.StartRumble(4, 0.75f, 30);
                break;
        }

        // First pass: foliage inside the inner radius is replaced with a smoke burst and
        // destroyed.
        Collider2D[] cs = Physics2D.OverlapCircleAll(self.truePos, radInner, (int) abilityPrefabs.inst.shroudMask);
        
        foreach (Collider2D c in cs) {
            if (c.GetComponent<foliage>() != null) {
                GameObject smokeInst = Object.Instantiate(Resources.Load("woolSplode")) as GameObject;
                smokeInst.transform.position = c.transform.position;
                Object.Destroy(c.gameObject);
            }
        }

        // SECOND: SET ON FIRE
        cs = Physics2D.OverlapCircleAll(self.truePos, radOuter, (int)abilityPrefabs.inst.shroudMask);
        // Second pass over the outer radius: each foliage object found is replaced by a brush-fire
        // object at the same position.
        foreach (Collider2D c in cs) {
            if (c.GetComponent<foliage>() != null) {
                GameObject ln = Object.Instantiate(Resources.Load("woolBrushFire")) as GameObject;
                ln.transform.position = c.transform.position;
                Object.Destroy(c.gameObject);
            }
        }
    }
}

/// <summary>
/// Accessory that fully blocks the first hit with positive damage, then removes itself by clearing
/// the owner's equipped accessory.
/// </summary>
[System.Serializable]
public class crumbler : battleAccessory {
    public crumbler() {
        name = "Crumble Shield";
        description = "Blocks one attack; is destroyed.";
        longDescription = "Wearer will deflect one attack in full. Shield breaks in process.";
    }

    public override void Refresh() { }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {
        // Hits of 0 or less pass through without using up the shield.
        if (dmg > 0) {
            soundPlayer.PlayFromResources("sounds/woodhit", 1, 1);
            owner.currentAccessory = null;
            return 0;
        }
        return dmg;
    }
}

/// <summary>
/// Healing consumable that heals the user or an adjacent ally for 5. The choice depends on where
/// the cursor is while aiming.
/// </summary>
[System.Serializable]
public class vulnerary : battleConsumable {
    SpriteRenderer sr;
    /// <summary>
    /// Set on each aim update and read by Use: true when the cursor was near the unit.
    /// </summary>
    public bool healSelf;
    /// <summary>
    /// Distance from the unit at which the ally reticle is drawn and along which Use searches for
    /// an ally.
    /// </summary>
    float range = 24;

    public vulnerary() {
        name = "Vulnerary";
        description = "Healing item.";
        longDescription = "Medication. Can be used to heal user, or an adjacent ally.";
        destroyOnUse = false;
    }

    public override void CancelAim() {
        if (sr != null) {
            sr.gameObject.SetActive(false);
        }
    }

    public override void AimUpdateChild() {
        // Creates the shared reticle if the user has none yet, because the ally mode below
        // positions it every frame.
        if (user.reticle == null) {
            user.SetReticle(0);
        }

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = self.transform.position + new Vector3(0, 8, 0);
        }

        Vector2 mousePos = camScript.GetMousePos();
        // Measured from 7 units above the unit's transform, roughly its body centre; assigning the
        // Vector3 to a Vector2 drops z.
        Vector2 unitPos = self.transform.position + new Vector3(0, 7, 0);
        Vector2 diff = mousePos - unitPos;

        float dist = diff.magnitude;

        // A cursor within 10 units of the unit selects self-heal and shows the spin reticle. Any
        // farther point selects ally-heal, with the reticle placed 24 units out in the cursor's
        // direction.
        if (dist < 10) {
            sr.gameObject.SetActive(true);
            user.reticle.gameObject.SetActive(false);
            user.noReticle = true;
            user.aimingMessage = "Heal - Self. Aim away to heal a nearby ally.";
            healSelf = true;
        } else {
            sr.gameObject.SetActive(false);
            user.reticle.gameObject.SetActive(true);
            user.noReticle = false;
            user.reticle.transform.position = unitPos + diff.normalized * range;
            user.aimingMessage = "Heal - Nearby ally. Aim at user to heal self.";
            healSelf = false;
        }
        sr.transform.position = self.transform.position + new Vector3(0, 8, 0);

        if (unit.mouseClick) {

            user.clickPos = mousePos;
            user.FinishAiming();
            soundPlayer.PlayFromResources("confirm", 1, 1);
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Self-heal always succeeds. Ally-heal only marks the item used and ends the ability when it
    /// finds an ally.
    /// </summary>
    public override void Use() {
        if (healSelf) {
            used = true;
            self.HealWithEffect(5);
            soundPlayer.PlaySound(26);
            self.FinishActAbility(true);
        } else {
            // The direction is taken from the unit's transform position, without the 7-unit offset
            // used while aiming.
            Vector2 origin = (user.clickPos - (Vector2)user.parent.transform.position);

            Vector2 attackAngle = user.parent.transform.position;
            attackAngle += origin.normalized * range;
            // Casts from the unit to 24 units along the click direction and returns the units hit,
            // or possibly null, which is checked.
            List<unit> us = user.UnitCast(user.parent.transform.position, attackAngle, 2, false, false);
            if (us != null) {
                for (int i = 0; i < us.Count; i++) {
                    unit u = us[i];
                    // Heals only the first same-team unit in the list that is not the user; break
                    // stops after one heal. If none qualifies, used stays false and
                    // FinishActAbility is not called here.
                    if (u.team == user.parent.team && u != user.parent) {
                        u.HealWithEffect(5);
                        soundPlayer.PlaySound(26);
                        used = true;
                        self.FinishActAbility(true);
                        break;
                    }
                }
            }
        }
    }

}

/// <summary>
/// Consumable that throws a flare in an arc to a point picked with a radial reticle, where it
/// bursts into light.
/// </summary>
[System.Serializable]
public class flaros : battleConsumable {

    bool hit;
    public Vector2 targetPos;
    float minDist = 0;
    float radius = 55;
    float maxDist = 256;
    float knockUpV = 55;
    float knockBackV = 25;
    float jumpVelocity = 250f;

    Vector2 vialVelocity;
    float vialY;
    float vialYVelocity;
    SpriteRenderer vial;
    SpriteRenderer vialShadow;
    Vector2 vialPos;

    public flaros() {
        name = "Flaros";
        description = "Visibility item.";
        longDescription = "Powder satchel. Burns brightly to reveal a large area briefly.";
    }

    public override void CancelAim() {
        if (user.reticle != null) {
            Object.Destroy(user.reticle);
        }
    }

    public override void AimUpdateChild() {

        self = self;
        if (user.reticle != null) {
            user.reticle.gameObject.SetActive(true);
        }

        // Converts the cursor position to world coordinates on the main camera.
        Vector2 mousePos = (Vector2) Camera.main.ScreenToWorldPoint(FInput.mousePosition);



        user.SetReticle(1, radius);

        // A cursor exactly on the unit has no direction, so that case hides the reticle instead.
        if (Vector2.Distance(mousePos, self.truePos) > 0) {

            float dist = Vector2.Distance(mousePos, self.truePos);
            // Clamps the throw distance to the range minDist to maxDist (0 to 256); a cursor 400
            // units away targets 256 units out in the same direction.
            if (dist > maxDist) {
                dist = maxDist;
            }

            if (dist < minDist) {
                dist = minDist;
            }

            if (user.reticle != null) {
                user.reticle.transform.position = tools.RoundVector(self.truePos + (mousePos - self.truePos).normalized * dist, -80);
                user.reticle.GetComponent<radialReticle>().parent = self;
                user.reticle.GetComponent<radialReticle>().radius = radius;
            }

            // CHECK FOR OBSTACLE
            if (user.reticle != null) {
                Vector2 newPos;
                newPos = self.truePos + (mousePos - self.truePos).normalized * dist;
                // If an obstacle blocks the line from the unit, the target moves back to the point
                // where the line hits it, so the flare cannot be thrown through walls.
                RaycastHit2D hit = Physics2D.Linecast(self.truePos, newPos, (int) abilityPrefabs.inst.justObstMask);
                if (hit.collider != null) {
                    newPos = hit.point;
                }
                user.reticle.transform.position = tools.RoundVector(newPos, -80);
                user.reticle.GetComponent<radialReticle>().parent = self;
            }

            if (unit.mouseClick && !uiCam.overlapGUI) {
                // The chosen point is stored before the reticle is moved away, since that point is
                // the reticle position.
                targetPos = user.reticle.transform.position;
                if (user.reticle != null) {
                    // Moving the reticle to x = -10000 puts it far outside the play area rather
                    // than destroying it.
                    user.reticle.transform.position = new Vector3(-10000, 0, 0);
                    user.reticle.GetComponent<radialReticle>().parent = null;
                }
                user.FinishAiming();
                soundPlayer.PlayFromResources("confirm", 1, 1);
            }
        } else {
            if (user.reticle != null) {
                user.reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
    }

    public override void Use() {
        float gravity = self.status.knockUpGravity;
        // An upward speed v under gravity g returns to its start height after 2v / g, so this is
        // the whole flight time. With g 1000 it is 0.5 s, and a 200-unit throw travels at 400
        // units per second.
        float halfTime = jumpVelocity * 2 / gravity;
        float travelSpeed = Vector2.Distance(targetPos, self.truePos) / halfTime;

        vial = (Object.Instantiate(Resources.Load("flarosObj")) as GameObject).GetComponent<SpriteRenderer>();
        vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();

        vialVelocity = (targetPos - self.truePos).normalized * travelSpeed;
        vialYVelocity = jumpVelocity;
        vialPos = self.truePos;
        // The vial starts 7 units above the ground. Because the timing above returns it to this
        // height at the target, the landing check at 1 unit triggers slightly past the target.
        vialY = 7;

        soundPlayer.PlaySound(19);
    }

    public override void ActUpdate() {


        // Simple Euler steps with unit.fdt(): ground position and height move at their speeds, and
        // gravity lowers the vertical speed every step.
        vialPos += vialVelocity * unit.fdt();
        vialYVelocity -= self.status.knockUpGravity * unit.fdt();
        vialY += vialYVelocity * unit.fdt();

        // Height is drawn as a y offset above the ground position. The depth 0.01 * y sorts lower
        // objects in front, and the shadow stays on the ground position.
        vial.transform.position = tools.RoundVector(vialPos + new Vector2(0, vialY), 0.01f * vialPos.y);
        vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);

        // On landing it spawns the flare burst at the ground position, lets the vial's animation
        // finish, and ends the ability.
        if (vialY <= 1) {
            soundPlayer.PlaySound(18);
            GameObject splode = (Object.Instantiate(Resources.Load("flare")) as GameObject);
            soundPlayer.PlayFromResources("felinaWoosh", 1, 1);

            splode.transform.position = vialPos;
            vial.GetComponent<anim2D>().Die();
            self.FinishActAbility(false);
        }
    }

}

/// <summary>
/// Consumable thrown in the same arc as the flare. On landing it heals every same-team unit inside
/// a 24-unit circle for healAmount.
/// </summary>
[System.Serializable]
public class redflora : battleConsumable {

    bool hit;
    public Vector2 targetPos;
    float minDist = 0;
    float radius = 24;
    /// <summary>
    /// Half the flare's maximum range: targets beyond 128 units are clamped to 128 in the cursor's
    /// direction.
    /// </summary>
    float maxDist = 128;
    float knockUpV = 55;
    float knockBackV = 25;
    float jumpVelocity = 250f;
    int healAmount = 5;


    Vector2 vialVelocity;
    float vialY;
    float vialYVelocity;
    SpriteRenderer vial;
    SpriteRenderer vialShadow;
    Vector2 vialPos;

    public redflora() {
        name = "Red Flora";
        description = "Multiple-target healing item.";
        longDescription = "Medication. Heals all allies in target circle for 5 health.";
    }

    public override void CancelAim() {
        if (user.reticle != null) {
            Object.Destroy(user.reticle);
        }
    }

    public override void AimUpdateChild() {

        self = self;
        if (user.reticle != null) {
            user.reticle.gameObject.SetActive(true);
        }

        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);



        user.SetReticle(1, radius);

        if (Vector2.Distance(mousePos, self.truePos) > 0) {

            float dist = Vector2.Distance(mousePos, self.truePos);
            if (dist > maxDist) {
                dist = maxDist;
            }

            if (dist < minDist) {
                dist = minDist;
            }

            if (user.reticle != null) {
                user.reticle.transform.position = tools.RoundVector(self.truePos + (mousePos - self.truePos).normalized * dist, -80);
                user.reticle.GetComponent<radialReticle>().parent = self;
                user.reticle.GetComponent<radialReticle>().radius = radius;
            }

            // CHECK FOR OBSTACLE
            if (user.reticle != null) {
                Vector2 newPos;
                newPos = self.truePos + (mousePos - self.truePos).normalized * dist;
                RaycastHit2D hit = Physics2D.Linecast(self.truePos, newPos, (int)abilityPrefabs.inst.justObstMask);
                if (hit.collider != null) {
                    newPos = hit.point;
                }
                user.reticle.transform.position = tools.RoundVector(newPos, -80);
                user.reticle.GetComponent<radialReticle>().parent = self;
            }

            if (unit.mouseClick && !uiCam.overlapGUI) {
                targetPos = user.reticle.transform.position;
                if (user.reticle != null) {
                    user.reticle.transform.position = new Vector3(-10000, 0, 0);
                    user.reticle.GetComponent<radialReticle>().parent = null;
                }
                user.FinishAiming();
                soundPlayer.PlayFromResources("confirm", 1, 1);
            }
        } else {
            if (user.reticle != null) {
                user.reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
    }

    public override void Use() {
        float gravity = self.status.knockUpGravity;
        // Flight time is 2 * jumpVelocity / gravity, so the vial arrives over the target as it
        // falls back to its start height.
        float halfTime = jumpVelocity * 2 / gravity;
        float travelSpeed = Vector2.Distance(targetPos, self.truePos) / halfTime;

        vial = (Object.Instantiate(Resources.Load("vialObj")) as GameObject).GetComponent<SpriteRenderer>();
        vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();

        vialVelocity = (targetPos - self.truePos).normalized * travelSpeed;
        vialYVelocity = jumpVelocity;
        vialPos = self.truePos;
        vialY = 7;

        soundPlayer.PlaySound(19);
    }

    public override void ActUpdate() {


        vialPos += vialVelocity * unit.fdt();
        vialYVelocity -= self.status.knockUpGravity * unit.fdt();
        vialY += vialYVelocity * unit.fdt();

        vial.transform.position = tools.RoundVector(vialPos + new Vector2(0, vialY), 0.01f * vialPos.y);
        vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);

        if (vialY <= 1) {
            GameObject splode = (Object.Instantiate(Resources.Load("healSplodeRed")) as GameObject);
            splode.transform.position = vialPos;
            soundPlayer.PlaySound(18);

            // Only hit-box colliders are searched. Each hit box's parent transform holds the unit,
            // as the next line expects.
            Collider2D[] cs = Physics2D.OverlapCircleAll(vialPos, radius, abilityPrefabs.inst.justHitBoxMask);
            bool soundPlayed = false;

            for (int i = 0; i < cs.Length; i++) {
                unit u = cs[i].transform.parent.GetComponent<unit>();
                // Enemies and non-unit colliders are skipped; the team is compared with the
                // thrower's.
                if (u != null && u.team == self.team) {
                    u.HealWithEffect(healAmount);

                    // The heal sound plays only once, however many allies are healed.
                    if (!soundPlayed) {
                        soundPlayed = true;
                        soundPlayer.PlaySound(26);
                    }
                }
            }

            vial.GetComponent<anim2D>().Die();
            self.FinishActAbility(false);
        }
    }

}

/// <summary>
/// Consumable that plants a shrub at the unit's feet; aiming only shows a reticle above the unit
/// until the player clicks.
/// </summary>
[System.Serializable]
public class woolsprout : battleConsumable {
    SpriteRenderer sr;

    public woolsprout() {
        name = "Wool Sprout";
        description = "Stealth item.";
        longDescription = "Plants a small shrub to hide in.";
    }

    public override void CancelAim() {
        if (sr != null) {
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void AimUpdateChild() {
        self = self;

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
        }
        sr.transform.position = self.transform.position + new Vector3(0, 8, 0);

        sr.GetComponent<Renderer>().enabled = true;

        if (unit.mouseClick) {
            user.FinishAiming();
            soundPlayer.PlayFromResources("confirm", 1, 1);
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void Use() {
        GameObject wp = (Object.Instantiate(Resources.Load("flora/woolsproutPrefab")) as GameObject);
        // Placed 11 units below the transform position, which puts it at ground level under the
        // unit's sprite.
        wp.transform.position = self.transform.position + new Vector3(0, -11, 0);
        soundPlayer.PlaySound(19);
        self.FinishActAbility(true);
    }
}

/// <summary>
/// Consumable that drops a bomb object at the unit's position. The flags let the unit still move
/// and act after using it.
/// </summary>
[System.Serializable]
public class cherrybomb : battleConsumable {
    SpriteRenderer sr;

    public cherrybomb() {
        name = "CherryBomb";
        description = "Detonates the next turn.";
        longDescription = "Explosive. Detonates next turn, at the same time it was placed.";
        moveAfterUse = true;
        noMoveAfterCast = false;
        expendsMove = false;
        canUseAbilityAfterward = true;
    }

    public override void CancelAim() {
        if (sr != null) {
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void AimUpdateChild() {
        self = self;

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
        }
        sr.transform.position = self.transform.position + new Vector3(0, 8, 0);

        sr.GetComponent<Renderer>().enabled = true;

        if (unit.mouseClick) {
            user.FinishAiming();
            soundPlayer.PlayFromResources("confirm", 1, 1);
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void Use() {
        // Spawns the bomb object at the unit's transform position and ends the ability at once,
        // without waiting for anything.
        GameObject ch = (Object.Instantiate(Resources.Load("cherryBombSpawn")) as GameObject);
        ch.transform.position = self.transform.position;
        soundPlayer.PlaySound(19);
        self.FinishActAbility(true);
    }
}

/// <summary>
/// Consumable that heals the user to full health after the usual click confirmation.
/// </summary>
[System.Serializable]
public class donut : battleConsumable {
    SpriteRenderer sr;

    public donut() {
        name = "Donut";
        description = "Healing item.";
        longDescription = "Tasty treat. Heals user for full health.";
    }

    public override void CancelAim() {
        if (sr != null) {
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void AimUpdateChild() {
        self = self;

        if (sr == null) {
            sr = Object.Instantiate<GameObject>(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
        }
        sr.transform.position = self.transform.position + new Vector3(0, 8, 0);

        sr.GetComponent<Renderer>().enabled = true;

        if (unit.mouseClick) {
            user.FinishAiming();
            soundPlayer.PlayFromResources("confirm", 1, 1);
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void Use() {
        // Heals exactly the missing amount: a unit at 3 of 10 health heals 7, and a unit at full
        // health heals 0.
        self.HealWithEffect(self.totalHealth - self.health);
        GameObject donut = (Object.Instantiate(Resources.Load("yum")) as GameObject);
        donut.transform.position = self.transform.position;
        soundPlayer.PlaySound(26);
        self.FinishActAbility(true);
    }
}

/// <summary>
/// Factory that builds equipment instances from a type name at runtime.
/// </summary>
public class getBattleEquipable : MonoBehaviour {

    public getBattleEquipable() {

	}

    /// <summary>
    /// Lowercases the name and resolves it with Type.GetType, which needs no namespace here because
    /// these classes are declared without one. An unknown name is logged and returns null. A known
    /// one is built with its parameterless constructor, which sets its display text.
    /// </summary>
    public static battleEquipable GetBattleEquipable(string s) {
        s = s.ToLower();

        var t = System.Type.GetType(s);

        if (t == null) {
            Debug.Log(s);
            return null;
        }

        battleEquipable obj = (battleEquipable) System.Activator.CreateInstance(t);
        if (obj != null) {
            obj.Refresh();
        }

        // The lowercased name doubles as the sprite file name, so each item's sprite must be named
        // after its class.
        obj.spriteFilename = s;

        // Every consumable is marked usable here, whatever its constructor set.
        if (obj is battleConsumable) {
            obj.usable = true;
        }

        return obj;
    }

    /// <summary>
    /// Returns an empty string for names that do not resolve. Otherwise it builds a second instance
    /// just to read its description.
    /// </summary>
    public static string GetDescription(string itemName) {
        if (getBattleEquipable.GetBattleEquipable(itemName) == null) {
            return string.Empty;
        }
        return getBattleEquipable.GetBattleEquipable(itemName).description;
    }
}
