/*
 * A smoke cloud that calls InSmoke every 0.1 s of fixed time on each unit whose hitbox collider
 * lies within radius; the unit is found through the parent of each collider. It lasts for
 * turnsLeft action phases: leaving state 0 with planning set spends one turn, and entering state 0
 * with none left disables it.
 */
using UnityEngine;

public class smokecircle : updateMe {
    public unit parent;

    public override void DoFixedUpdate(){
        // Once disabled, its particle systems are stopped, and the object is destroyed when none
        // has live particles left; until then it keeps applying smoke.
        if (disabled){
            bool playing = false;
            foreach(ParticleSystem p in GetComponentsInChildren<ParticleSystem>()){
                if (p.particleCount > 0){
                    playing = true;
                }
                p.Stop();
            }
            if (!playing){
                Destroy(gameObject);
            }
            t -= unit.fdt();
            if (t < 0){
                t += 0.1f;
                Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
                bool allways = false;
                for (int i = 0; i < cols.Length; i ++){
                    unit u = cols[i].transform.parent.GetComponent<unit>();
                    if (u != null){
                        u.InSmoke();
                    }
                }
            }
            return;
        }
        if (manager.GetCurrentState() == 0){   
           if (turnsLeft <= 0) {  
                disabled = true;
           }
           // Example: with turnsLeft at 2, two action phases bring it to 1 and then 0, and the
           // next state 0 disables the cloud.
           t = 0;
           turnT = 5.1f;
           planning = true;
            return;
        }
        if (planning){
            planning = false;
            turnsLeft --;
        }
        turnT -= unit.fdt();
        t -= unit.fdt();
        if (t < 0){
            t += 0.1f;
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
            bool allways = false;
            for (int i = 0; i < cols.Length; i ++){
                unit u = cols[i].transform.parent.GetComponent<unit>();
                if (u != null){
                    u.InSmoke();
                }
            }
        }
    }

    float t;
    public float radius = 32;
    public int damage = 2;
    float turnT = 5.1f;
    int turnsLeft = 2;
    bool planning = true;
    bool disabled = false;
}
