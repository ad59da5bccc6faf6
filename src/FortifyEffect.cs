/*
 * A status that turns all damage passed through ReceivingDamage into zero, with particles attached
 * above the unit's drawer. At the next planning phase the particles are detached and stop
 * emitting, so live particles can finish, and the status removes itself.
 */
using UnityEngine;

public class FortifyEffect : statusCondition {
    ParticleSystem ps;

    public override void Start() {
        ps = tools.CreateFromResources("fortifyEffectParticles").GetComponent<ParticleSystem>();
        ps.transform.parent = self.drawer.transform;
        ps.transform.localPosition = new Vector3(0,7,0.4f);
    }

    public override void StartPlanningPhase() {
        if (ps != null) {
            ps.transform.parent = null;
            ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
        self.RemoveStatus(this);
    }

    public override int ReceivingDamage(int dmg, unit owner, unit attacker) {
        return 0;
    }

}
