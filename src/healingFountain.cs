/*
 * Heals units of one team within radius once per second in any state other than 0, for three
 * turns. State 0 resets the timers and, once turnsLeft is used up, disables the fountain. The
 * first tick after state 0 uses up a turn. During the first 5.1 seconds of each turn it also sets
 * mob.mobActing while a team unit is in range.
 */
using UnityEngine;

public class healingFountain : updateMe
{

    float t;
    public int team;

    bool disabled;

    public float radius = 32f;
    public int healAmount = 5;

    float turnT = 5.1f;
    int turnsLeft = 3;
    bool planning = true;

    public override void DoFixedUpdate()
    {
        if (disabled)
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.Pause();
            }
            return;
        }
        
        if(manager.GetCurrentState()==0)
        {
            if(turnsLeft<=0)
            {
                disabled = true;
            }
            // t at 0 makes the first tick after state 0 heal at once; t += 1 then spaces heals a
            // second apart.
            t = 0f;
            turnT = 5.1f;
            planning = true;
            return;
        }
        
        if(planning)
        {
            planning=false;
            // turnsLeft goes 3 → 2 → 1 → 0 over three turns; at the next state 0 it is zero and
            // the fountain disables.
            turnsLeft--;
        }
        
        turnT -= unit.fdt();
        if(turnT>0f)
        {
            Collider2D[] between = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
            bool b = false;
            for (int i = 0; i < between.Length; i++)
            {
                unit u = between[i].transform.parent.GetComponent<unit>();
                if (u != null && u.team == team)
                {
                    mob.mobActing = true;
                }
            }
        }
        
        t -= unit.fdt();
        if (t < 0f)
        {
            t += 1f;
            Collider2D[] between = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
            bool b = false;
            for (int i = 0; i < between.Length; i++)
            {
                unit u = between[i].transform.parent.GetComponent<unit>();
                if (u != null && u.team == team)
                {
                    u.HealWithEffect(healAmount);
                    // b limits the sound to once per pulse, however many units are healed.
                    if (!b)
                    {
                        b = true;
                        soundPlayer.PlaySound(26);
                    }
                }
            }
        }
    }
}
