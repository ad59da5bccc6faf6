/*
 * Moves a projectile through fixed steps along truePos. Each step it casts ahead for enemy units
 * and obstacles, then it pierces, lodges in what it hit, or explodes. DoStart sets the sprite, the
 * launch direction and an empty hit list. DoFixedUpdate handles lifetime, collision, optional
 * homing and movement. DoLateUpdate snaps the drawn position to whole units and spawns trail
 * puffs. Every hit ends in GetStuckArrow, which spreads fire, runs any blast, leaves a stuck-arrow
 * sprite and destroys the projectile, and the shared active flag decides whether that work still
 * runs.
 */
using UnityEngine;

public class arrow : updateMe
{
    /// <summary>
    /// When set, a hit enemy takes damage but the arrow keeps flying and stays active; alreadyHit
    /// limits each unit to one hit.
    /// </summary>
    public bool pierceEnemies;
    public bool ignoreObstacles;
    public bool explode;
    /// <summary>
    /// Units damaged so far; enemiesHit is both their count and the next free slot, and DoStart
    /// sizes the array to 40 entries.
    /// </summary>
    public unit[] alreadyHit;
    public int enemiesHit;

    public bool unblockable;
    /// <summary>
    /// Lifetime in seconds, counted down by the fixed step; below zero the arrow is destroyed
    /// whatever range is left.
    /// </summary>
    private float timer=10f;
    /// <summary>
    /// Optional homing target; steering toward it is dropped for good once the direction bends too
    /// far from originalDirection.
    /// </summary>
    public unit tracking;
    private Vector2 originalDirection;
    private bool active=true;
    /// <summary>
    /// Logical position advanced each fixed step; the transform only shows a rounded copy of it.
    /// </summary>
    public Vector2 truePos;

    /// <summary>
    /// Distance budget in world units, cut by the length of every step; at speed 300 and a step of
    /// 0.02 each step costs 6, so 500 runs out on the 84th step.
    /// </summary>
    public float rangeOut=500;

    /// <summary>
    /// Negative means hits are found with a thin raycast; zero or more sweeps a circle of this
    /// radius instead.
    /// </summary>
    public float radiusForCollision=-1;//overrides

    public LayerMask lm;
    public Vector2 velocity;
    public int team;
    public int damage;
    public unit parent;

    //visual
    public float trailRadius;
    
    public GameObject trail;
    
    public GameObject hitObj;
    public float timeBetweenTrails;

    private float trailTimer;
    private float upTimer;

    TrailRenderer tr;

    private void Awake()
    {
        tr = GetComponentInChildren<TrailRenderer>();
        if (tr != null)
        {
            tr.Clear();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (tr != null)
        {
            tr.Clear();
        }
    }
    /// <summary>
    /// Makes the first DoFixedUpdate after start return before any collision or movement.
    /// </summary>
    bool firstUpdate = true;
    public override void DoStart()
    {
        // Kept for the homing check, which measures how far the steered direction has turned from
        // this.
        originalDirection = velocity;
        tr = GetComponentInChildren<TrailRenderer>();
        if (tr != null)
        {
            tr.Clear();
        }
        // The sprite is picked once from the launch angle and does not turn later, even while
        // homing.
        GetComponent<SpriteRenderer>().sprite = abilityPrefabs.inst.GetArrow(tools.TrueAngle(velocity));
        enemiesHit = 0;
        // Reset on every start, so the piercing and already-hit checks begin with no units
        // recorded.
        alreadyHit = new unit[40];
    }
    /// <summary>
    /// Set once the arrow lodges in a unit or obstacle; it stops the mobActing flag and the cannon
    /// check later in the same step.
    /// </summary>
    bool stuck=false;
    public bool stun;
    /// <summary>
    /// Scans only the filled part of alreadyHit, the first enemiesHit entries.
    /// </summary>
    private bool CheckForUnit(unit u)
    {

        for (int i=0;i<enemiesHit;i++)
        {
            if (alreadyHit[i]==u)
            {
                return true;
            }
        }
        return false;
    }

    float hitSoundTimer=0;

    public bool burnWoolbrush;

    public bool flaming;

    public bool continueDuringPlanning;
    /// <summary>
    /// One fixed step: lifetime and state checks, foliage burning, the first hit that matters along
    /// the step, cannon targets, then movement. Casts reach 1.2 times the step distance, so at
    /// speed 300 and a step of 0.02 they look 7.2 units ahead while the arrow moves 6, catching
    /// contacts slightly before they are reached.
    /// </summary>
    public override void DoFixedUpdate()
    {
        hitSoundTimer -= unit.fdt();
        // An arrow that went inactive on an earlier step is removed here; Unity defers Destroy, so
        // the return keeps this step from doing anything more.
        if (!active)
        {
            Destroy(gameObject);
            return;
        }
        if (manager.inst.currentState==0
            &&!continueDuringPlanning)
        {
            Destroy(gameObject);
        }
        if (firstUpdate)
        {
            firstUpdate = false;
            return;
        }
        timer -= unit.fdt();
        if (!stuck&&active)
        {
            // Raised on each step while the arrow is still flying and not lodged.
            mob.mobActing = true;
        }
        if (manager.OutOfBounds(truePos))
        {
            Destroy(gameObject);
        }
        if (timer < 0)
        {
            Destroy(gameObject);
        }

        upTimer += unit.fdt();
       
        LayerMask enemyAndObsticle = abilityPrefabs.inst.justObstHitBoxMask;
        // Foliage on the shroud layer along the step is burned: each one gets an effect, a short
        // pause, sound and camera rumble, and is destroyed. This never stops the arrow.
        if (burnWoolbrush)
        {
            RaycastHit2D[] burnylast = Physics2D.RaycastAll(truePos, velocity.normalized, velocity.magnitude * unit.fdt() * 1.2f, (int)abilityPrefabs.inst.shroudMask);
            foreach (RaycastHit2D p in burnylast)
            {
                if (p.collider.GetComponent<foliage>() != null)
                {
                   
                    GameObject go = Instantiate(Resources.Load("woolSplode")) as GameObject;
                    go.transform.position = p.collider.transform.position;
                    manager.Pause(.06f);
                    soundPlayer.PlayFromResources("sounds/greyknightstep", 1.2f, 1f);
                    camScript.inst.StartRumble(2, .25f, 30);
                    Destroy(p.collider.gameObject);
                }
            }
        }
        RaycastHit2D[] hit;
        if (radiusForCollision < 0)
        {
            hit = Physics2D.RaycastAll(truePos, velocity.normalized, velocity.magnitude * unit.fdt() * 1.2f, (int)abilityPrefabs.inst.justObstHitBoxMask);
        }
        else
        {
            hit = Physics2D.CircleCastAll(truePos, radiusForCollision, velocity.normalized, velocity.magnitude * unit.fdt() * 1.2f, (int)abilityPrefabs.inst.justObstHitBoxMask);
        }
        bool hitEnemy=false;
        bool dodged=false;
        for (int i = 0; i < hit.Length; i++)
        {
            unit go=hit[i].collider.GetComponent<unit>();
            bool hitSomething = false;
            //object we hit isnt the unit, but parent is
            if (go == null&& hit[i].collider.transform.parent != null)
            {
                go = hit[i].collider.transform.parent.GetComponent<unit>();
            }
            if (go != null)
            {
                // Only units of another team are damaged; same-team units and colliders without a
                // unit fall through to the obstacle check.
                if (go.team != team)
                {
                    // Without piercing every enemy unit passes this test; with piercing only units
                    // not yet recorded do. AlreadyHit then skips any unit already in the list in
                    // both cases.
                    if (!pierceEnemies || !CheckForUnit(go))
                    {
                        if (AlreadyHit(go))
                        {
                            continue;
                        }
                        unit.DamageReturn z = go.Damage(damage, parent, Vector2.zero,unblockable);
                        // The unit is recorded before the dodge check, so a unit that dodges can
                        // never be hit again by this arrow.
                        alreadyHit[enemiesHit] = go;
                        enemiesHit++;
                        if (z == unit.DamageReturn.dodged)
                        {
                            dodged = true;
                            // A dodge leaves the loop with the arrow still active and hitSomething
                            // unset, so the arrow flies on past the unit.
                            break;
                        }
                        hitSomething = true;

                        active = false;
                      
                        if (stun)
                        {
                            go.Stun(parent);
                        }
                        // A piercing arrow returns right after its hit effect, so the rest of this
                        // step, movement included, is skipped and the arrow carries on next step.
                        if (pierceEnemies)
                        {
                            active = true;
                            soundPlayer.PlaySound(9);
                            var particle = Instantiate(hitObj);
                            particle.transform.position = tools.RoundVector(hit[i].point, transform.position.z);
                            particle.transform.parent = spriteRef.GetTransform();
                            return;

                        }
                        // The trail is unparented so it is not carried along when the arrow is
                        // parented to the unit.
                        if (GetComponentInChildren<TrailRenderer>() != null)
                        {
                            GetComponentInChildren<TrailRenderer>().transform.parent =null;
                        }
                        soundPlayer.PlaySound(1);
                        transform.position = ((Vector3)hit[i].point + go.Heart() * 4f) / 5f;
                        transform.position = hit[i].collider.bounds.center;
                        transform.position = tools.RoundVector(transform.position, .01f * transform.position.y - .1f);
                        transform.parent = go.transform;
                        stuck = true;
                        Debug.Log("hit and stuck");
                        Debug.Log(pierceEnemies);
                        active = true;
                        // GetStuckArrow only does its work while active is true, which the line
                        // above restores.
                        GetStuckArrow(hit[i].point,go);
                        abilityPrefabs.SpawnHitEffect(1,go);
                        if (GetComponent<particleSystem2D>() != null)
                        {
                            GetComponent<particleSystem2D>().enabled = false;
                        }
                        // Only the first damaging hit counts; the break leaves the loop, so this
                        // enemy hit spawns no hitObj particle below.
                        break;
                    }
                }
            }
            
           
            // Layer 17 is treated as an obstacle unless ignoreObstacles is set. The loop stops
            // after an obstacle hit, so later hits in the same cast are not processed.
            if (hit[i].collider.gameObject.layer == 17&&!ignoreObstacles)
            {
                hitSomething = true;
                transform.position = (hit[i].point-(Vector2)transform.position)/2;
                transform.position = tools.RoundVector(transform.position, .01f * transform.position.y - .1f);
                transform.parent = hit[i].collider.transform;
                stuck = true;
                GetStuckArrow(hit[i].point,null);
                ability.HitObstacleStatic(hit[i].collider.gameObject, damage);
                if (GetComponentInChildren<TrailRenderer>() != null)
                {
                    GetComponentInChildren<TrailRenderer>().transform.parent = null;
                }
                if (GetComponent<particleSystem2D>() != null)
                {
                    GetComponent<particleSystem2D>().enabled = false;
                }
            }
            // Only an obstacle hit arrives here with hitSomething set, since enemy hits have
            // already left the loop or returned.
            if (hitSomething&&hitObj!=null)
            {
                var particle = Instantiate(hitObj);
                particle.transform.position = tools.RoundVector(hit[i].point, transform.position.z);
                particle.transform.parent = spriteRef.GetTransform();
            }
            if (hitSomething)
            {
                break;
            }
        }
        // With explode set and nothing lodged this step, a cast on the full obstacle mask
        // detonates any destructible smallCannon parent it finds and ends the arrow there through
        // GetStuckArrow with no unit. Further cannons in the same cast still detonate, but
        // GetStuckArrow returns early once active is false.
        if (explode&&!stuck)
        {
            RaycastHit2D[] ho= Physics2D.RaycastAll(truePos, velocity.normalized, velocity.magnitude * unit.fdt() * 1.2f, (int)abilityPrefabs.inst.fullObstMask);
            for (int i=0;i<ho.Length;i++)
            {
                if (ho[i].transform.parent!=null && ho[i].transform.parent.GetComponent<smallCannon>() != null)
                {
                    if (ho[i].transform.parent.GetComponent<smallCannon>().destructible)
                    {
                        ho[i].transform.parent.GetComponent<smallCannon>().Detonate();
                        GetStuckArrow(ho[i].point, null);

                        if (GetComponentInChildren<TrailRenderer>() != null)
                        {
                            GetComponentInChildren<TrailRenderer>().transform.parent = null;
                        }
                        if (GetComponent<particleSystem2D>() != null)
                        {
                            GetComponent<particleSystem2D>().enabled = false;
                        }
                    }
                }
            }
        }
        Vector2 trueVelocity = velocity;
        // Homing direction runs from the shooter's position to the target, not from the arrow.
        // Steering stops once that direction is more than 45 degrees from the launch direction or
        // AngleOverNinety reports true.
        if (tracking != null)
        {
             trueVelocity = (tracking.truePos - parent.truePos).normalized;
            if (tools.GetAngleRadians(trueVelocity, originalDirection) > 45 * Mathf.Deg2Rad||
                tools.AngleOverNinety(trueVelocity,originalDirection))
            {
                tracking = null;
                trueVelocity = velocity;
            }
        }

        // Only the direction comes from trueVelocity; speed is always the magnitude of velocity,
        // so homing never changes how far a step goes.
        truePos = truePos + trueVelocity.normalized * velocity.magnitude * unit.fdt();
        rangeOut-= velocity.magnitude * unit.fdt();
        if (rangeOut <= 0)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Draws at whole-unit coordinates with a fixed depth of -15, while truePos keeps its fractions
    /// for the logic.
    /// </summary>
    public override void DoLateUpdate()
    {
        transform.position = new Vector3(Mathf.Round(truePos.x), Mathf.Round(truePos.y), -15f);
        if (GetComponentInChildren<TrailRenderer>() != null)
        {
            // The trail follows the unrounded position so its line does not step with the pixel
            // snapping.
            GetComponentInChildren<TrailRenderer>().transform.position = truePos;
        }
        trailTimer -= unit.fdt();
        // Catches up on every interval that has passed: with trailTimer at -0.12 and
        // timeBetweenTrails 0.05, three puffs spawn this frame and the timer ends at 0.03. Each
        // puff lands at a random point within trailRadius.
        while (trailTimer <= 0&&trail!=null)
        {
            trailTimer += timeBetweenTrails;
            GameObject go = Instantiate(trail);
            go.transform.position = transform.position + (Vector3)Random.insideUnitCircle * trailRadius;
            go.transform.parent = spriteRef.GetTransform();
        }
    }
    /// <summary>
    /// Final step for a hit at pos, where u is the unit hit, or null for obstacles and cannons.
    /// </summary>
    private void GetStuckArrow(Vector2 pos,unit u)
    {
        // Fire and light children move onto the unit and the unit gains burning; this comes before
        // the active guard, so a second call repeats it.
        if (flaming && u != null)
        {
            Transform go = transform.Find("FireParticles");
            if (go != null)
            {
                go.transform.position = pos;
                go.transform.parent = u.drawer.drawBody;
            }
            Transform go2 = transform.Find("Light");
            if (go2 != null)
            {
                go2.transform.position = pos;
                go2.transform.parent = u.transform;
            }
            u.AddStatus(new burning());
        }
        Debug.Log("stuckarrow");
        // Guards against running twice. An enemy hit sets active again before calling here, so
        // the explosion and stuck sprite still happen on the first call.
        if (!active)
        {
            return;
        }
        transform.position = pos;
        active = false;
        // Child particle systems are unparented and stopped so they survive the arrow's Destroy.
        ParticleSystem[] systems=GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ds in systems)
        {
            ds.transform.parent = null;
            ds.Stop();
        }
        if (explode)
        {
            camScript.inst.StartRumble(7, .3f, 30);
            GameObject somesplode=Instantiate(Resources.Load<GameObject>("cannonSplode"),pos,Quaternion.identity);
            soundPlayer.PlayFromResources("sounds/cannonhit", 1, 1);
            somesplode.transform.localScale = Vector2.one * 2f;
            somesplode.transform.position = pos;
            
            // Blast: units found within 32 take full damage if their truePos is under 16 from pos,
            // otherwise half rounded by Mathf.RoundToInt, so damage 10 gives 5. The distance is
            // measured to each unit's truePos, not to the collider found.
            Collider2D[] col = Physics2D.OverlapCircleAll(pos, 32f, (int)abilityPrefabs.inst.justHitBoxMask);
            for (int i=0;i<col.Length;i++)
            {
                unit pp = col[i].transform.parent.GetComponent<unit>();
                if (pp != null)
                {
                    if ((pp.truePos - pos).magnitude < 16f)
                    {
                        pp.Damage(damage, parent, Vector2.zero, unblockable);
                        Debug.Log(unblockable);
                        if (stun)
                        {
                            pp.Stun(parent);
                        }
                    }
                    else
                    {
                        pp.Damage(Mathf.RoundToInt(damage/2f), parent, Vector2.zero, unblockable);
                        Debug.Log(unblockable);
                        if (stun)
                        {
                            pp.Stun(parent);
                        }
                    }
                }
            }
        }
        // A unit with no draw body gets no stuck sprite; the arrow is simply removed.
        if (u != null&&u.GetDrawBody()==null)
        {
            Destroy(gameObject);
            return;
        }
        // The stuck sprite is a separate object so it outlives the arrow; it hangs on the unit's
        // draw body when there is a unit and stays in the world for obstacles and cannons.
        SpriteRenderer sp = new GameObject("stuckArrow").AddComponent<SpriteRenderer>();
        sp.color = Color.white;
        sp.sprite = abilityPrefabs.inst.GetStuckArrow(tools.TrueAngle(velocity));
        sp.transform.position = tools.RoundVector(pos,.01f*pos.y );
        if (u != null)
        {
            sp.transform.parent = u.GetDrawBody();
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Scans all 40 slots; empty ones are null and never match a unit found by a cast.
    /// </summary>
    private bool AlreadyHit(unit u)
    {
        for (int i=0;i<alreadyHit.Length;i++)
        {
            if (u == alreadyHit[i])
            {
                return true;
            }
        }
        return false;
    }
}
