/*
 * A status condition that makes a unit flee in flames. On its first acting phase it spends all of
 * the unit's remaining points on random moves, attaches fire particles and then deals 1 damage
 * each second of acting time. It keeps preventAI set and the acting phase running for about five
 * seconds. The next planning phase stops the particles, clears preventAI and removes the status.
 */
using UnityEngine;

public class burning : statusCondition
{
    public GameObject burningParticles;
    bool doingDamage;
    float timer;
    float fullTimer;

    public burning()
    {
        preventAI = true;
        doingDamage = false;
    }

    public override void StartActingPhase()
    {
        // A second acting phase while the status is still attached only stops the particles and
        // does not restart the damage.
        if (!doingDamage)
        {
            doingDamage = true;
            timer = 1.0f;
            fullTimer = 5;
            // The loop ends only once DirectBlipsTo has used up spendingLeft. Each pass queues a
            // point 20 units from the last queued point in a random direction.
            while(self.spendingLeft > 0)
            {
                self.DirectBlipsTo(self.LastQueuePoint().position + Random.insideUnitCircle.normalized * 20, true);
            }
            burningParticles = Object.Instantiate(Resources.Load("manBurning")) as GameObject;
            burningParticles.transform.parent = self.drawer.drawBody;
            burningParticles.transform.localPosition = Vector3.zero;
        }
        else
        {
            burningParticles.GetComponent<ParticleSystem>().Stop();
        }
    }

    public override void DoActUpdate()
    {
        if (doingDamage)
        {
            timer -= unit.fdt();
            fullTimer -= unit.fdt();
            if(timer <= 0)
            {
                // Adding 1 instead of resetting keeps the overshoot, so a timer of -0.02 gives the
                // next hit 0.98 seconds later.
                timer++;
                self.Damage(1);
            }
            if(fullTimer > 0)
            {
                // Until fullTimer runs out, the acting phase is held open.
                mob.mobActing = true;
            }
            else
            {
                preventAI = false;
            }
        }
    }

    public override void StartPlanningPhase()
    {
        if (doingDamage)
        {
            preventAI = false;
            burningParticles.GetComponent<ParticleSystem>().Stop();
            self.RemoveStatus(this);
        }
    }

}
