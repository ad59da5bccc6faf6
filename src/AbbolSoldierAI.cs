/*
 * On each tick it keeps a prepared brawl ability. When the unit is idle and a random 0.25–0.35s
 * timer runs out, it fires that brawl manually and drops it, so a fresh one is built on the next
 * tick. It returns false while the unit is already using an ability.
 */
using UnityEngine;

public class abbolSoldierAI : baseAI {
    float checkTimer;
    brawl b;
    public override void Commence() {

    }
    public override bool ActUpdate() {
        if (b == null) {
            b = new brawl();
            b.parent = self;
            b.Reset();
        }
        if (self.usedAbility || self.usingPower != null) {
            return false;
        }
        checkTimer -= unit.fdt();
        if (checkTimer < 0f) {
            checkTimer = Random.Range(.25f,.35f);
            self.usingPower = b;
            b.ignore2 = false;
            b.fMode = ability.FiringMode.Manual;
            b.StartAbility();
            b = null;
        }
        return true;
    }
}
