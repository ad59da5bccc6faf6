/*
 * Fires from the airship at the nearest unconcealed enemy unit within radius. ActingPhase creates
 * FireRoutine, and DoFixedUpdate steps it. The routine finds a target, waits a random delay, then
 * starts a machine-gun burst, or a cannonball when cannon is true. Each projectile flies from the
 * parent airshipDrawer's truePos and height down to its ground point, then damages units inside a
 * circle there. PlanningPhase fetches the parent drawer and clears the routine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class airshipTurret : updateMe
{
    private airshipDrawer parent;

    private IEnumerator current;

    public int team = 1;
    public float radius = 1200f;
    private float shotSpeed = 1000f;
    private int damage = 20;
    
    // Start is called before the first frame update
    void Start()
    {
        OverrideStart();
    }
    
    public override void PlanningPhase()
    {
        parent = transform.parent.GetComponent<airshipDrawer>();
        current = null;
        Debug.Log("plan");
    }
    
    public override void ActingPhase()
    {
        current = FireRoutine();
        Debug.Log("act");
    }
    
    public override void DoFixedUpdate()
    {
        if (current != null)
        {
            current.MoveNext();
        }
    }

    public IEnumerator FireRoutine(bool cannon = false)
    {
        bool mg = !cannon;
        
        unit target = null;

        while (target == null)
        {
            target = FindTarget();
            if (target == null)
            {
                yield return new WaitForSeconds(0.4f);
            }
        }
        
        Debug.Log("found");

        // Waits a random 0.8 to 2 s, counted in fixed-update steps, and raises manager.stillActing
        // and mob.mobActing on every step.
        float t = Random.Range(0.8f, 2f);
        while (t > 0f)
        {
            manager.stillActing = true;
            t -= unit.fdt();
            mob.mobActing = true;
            yield return false;
        }
        
        Vector2 g = target.truePos;
        if (mg)
        {
            yield return StartCoroutine(FireMG(target));
        }
        else
        {
            yield return StartCoroutine(FireCannonBallAt(g));
        }
    }

    private IEnumerator FireCannonBallAt(Vector2 targ)
    {
        GameObject shot = Instantiate(Resources.Load("cannonballparticles")) as GameObject;
        
        Vector2 pos = parent.truePos;
        Vector2 initialPos = parent.truePos;

        float initialHeight = parent.height - 48f;
        float h = initialHeight;
        
        soundPlayer.PlayFromResources("sounds/cannonshot", 1f, 1f);

        //animate the shot going there
        while (pos != targ)
        {
            pos = Vector2.MoveTowards(pos, targ, shotSpeed * unit.fdt());
            
            // Height shrinks in proportion to the remaining distance, so the shot meets the ground
            // at the target. Halfway there with the airship at 160, it is 56 up (half of 160 -
            // 48).
            h = Vector2.Distance(pos, targ) / Vector2.Distance(targ, initialPos) * initialHeight;

            float z = 0.01f * pos.y;
            // Above 15 units the shot is drawn at the turret's z minus 70. Lower down, its depth
            // follows y like objects on the ground.
            if (h > 15f)
            {
                z = transform.position.z - 70f;
            }
            shot.transform.position = new Vector3(pos.x, pos.y + h, z);
            manager.stillActing = true;
            yield return false;
        }
        
        Collider2D[] cols = Physics2D.OverlapCircleAll(targ, 70f, abilityPrefabs.inst.justHitBoxMask);

        for (int i = 0; i < cols.Length; i++)
        {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u != null)
            {
                // Units nearer than half the turret radius (600 by default) take full damage.
                // Others caught in the 70-unit circle take half, rounded, so 20 or 10 with the
                // default damage.
                if ((u.truePos - targ).magnitude < radius / 2f)
                {
                    u.Damage(damage, null);
                }
                else u.Damage(Mathf.RoundToInt(damage / 2f), null);
            }
        }
        camScript.inst.StartRumble(7, 0.3f, 30f);
        shot.GetComponent<ParticleSystem>().Stop();
        
        GameObject splode = Instantiate(Resources.Load<GameObject>("holyfucksplode"), targ, Quaternion.identity);

        soundPlayer.PlayFromResources("sounds/golemSplode", 1f, 1f);
    }

    private IEnumerator FireMG(unit target)
    {
        float stillTimer = 3f;
        float timer = 0.25f;
        int rounds = 20;
        // A burst lasts at most 21 shots, since rounds counts down from 20 and the loop continues
        // while it is 0 or more. It ends early if the target dies or becomes concealed.
        while (rounds >= 0 && target.health > 0 && !target.Dead())
        { 
            if (target.Concealed())
            {
                yield break;
            }
            
            stillTimer -= unit.fdt();
            
            timer -= unit.fdt();

            if (timer <= 0f)
            {
                // The next shot comes 0.05 to 0.13 s later. Adding to the timer keeps the interval
                // even across steps.
                timer += 0.09f + Random.Range(-0.04f, 0.04f);

                manager.stillActing = true;

                rounds--;

                // The burst waits for each round to land, so the gap between shots is the flight
                // time plus the interval.
                yield return StartCoroutine(FireGunRoundAt(target.truePos + Random.insideUnitCircle * 10));
            }

            // If the target's health hits zero mid-burst, the burst switches to the nearest valid
            // unit and ends only if none is left.
            if (target.health <= 0)
            {
                target = FindTarget();

                if (target == null)
                {
                    break;
                }
            }

            yield return false;
        }
    }

    private IEnumerator FireGunRoundAt(Vector2 targ)
    {
        GameObject shot = Instantiate(Resources.Load("machinegunparticles")) as GameObject;
        
        Vector2 pos = parent.truePos;
        Vector2 initialPos = parent.truePos;

        float initialHeight = parent.height - 48f;
        float h = initialHeight;
        
        soundPlayer.PlayFromResources("sounds/gunfire", 0.56f, 1f);
        
        //animate the shot going there
        while (pos != targ)
        {
            // Rounds fly at four times the cannonball speed.
            pos = Vector2.MoveTowards(pos, targ, shotSpeed * 4f * unit.fdt());
            
            h = Vector2.Distance(pos, targ) / Vector2.Distance(targ, initialPos) * initialHeight;

            float z = 0.01f * pos.y;
            if (h > 15f)
            {
                z = transform.position.z - 70f;
            }
            shot.transform.position = new Vector3(pos.x, pos.y + h, z);
            manager.stillActing = true;
            yield return false;
        }
        
        Collider2D[] cols = Physics2D.OverlapCircleAll(targ, 8f, abilityPrefabs.inst.justHitBoxMask);

        for (int i = 0; i < cols.Length; i++)
        {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u != null)
            {
                if ((u.truePos - targ).magnitude < radius / 2f)
                {
                    u.Damage(2, null);
                }
                else u.Damage(Mathf.RoundToInt(1), null);
            }
        }
        shot.GetComponent<ParticleSystem>().Stop();
        
        GameObject splode = Instantiate(Resources.Load<GameObject>("machinegunSplode"), targ, Quaternion.identity);
        // Integer Random.Range excludes its upper bound, so one of ricochet sounds 1 to 4 plays,
        // and rolling 2 also adds the embed effect.
        int ricochetNoise = Random.Range(1, 5);
        soundPlayer.PlayFromResources("sounds/ricochet/ricochet" + ricochetNoise, 0.6f, 1f);
        
        if (ricochetNoise == 2)
        {
            //25% chance to spawn a small embed
            GameObject hitSplode = Instantiate(Resources.Load<GameObject>("mgHitSplode"), targ, Quaternion.identity);
        }
    }

    /// <summary>
    /// Returns the closest unit in radius that is not dead, not on this team, has positive health
    /// and is not concealed, or null if there is none. The target == null check makes the first
    /// candidate replace the 100000 starting distance.
    /// </summary>
    private unit FindTarget()
    {
        unit target = null;

        float dist = 100000f;

        Collider2D[] cols = Physics2D.OverlapCircleAll(parent.truePos, radius, abilityPrefabs.inst.justHitBoxMask);
        for (int i = 0; i < cols.Length; i++)
        {
            unit u = cols[i].transform.parent.GetComponent<unit>();
            if (u == null || u.Dead() || u.team == team || u.health <= 0)
            {
                continue;
            }
            if (u.Concealed())
            {
                continue;
            }

            RaycastHit2D hit = Physics2D.Linecast(u.truePos, parent.truePos, abilityPrefabs.inst.justObstMask);

            
            float d = (u.truePos - parent.truePos).magnitude;

            if (d < dist || target == null)
            {
                dist = d;
                target = u;
            }
        }

        return target;
    }
}
