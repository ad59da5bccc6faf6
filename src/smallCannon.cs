/*
 * Runs a fixed cannon that a selected unit can aim inside a narrow cone around mainDirection and
 * then fire, with the shot stepped forward frame by frame. PlanUse opens aiming. DoUpdate clamps
 * the mouse angle into the cone, parks the reticle where the shot would land, and on a click
 * queues the interaction on the selected unit with the chosen direction. Use then records that
 * unit and direction and calls Fire, which spawns the cannonball; UseUpdate moves it, resolves its
 * first real hit with splash damage and ends the unit's action. The AI side checks targets with
 * VectorInSights and SuitableForAI and reserves the cannon with Claim. Detonate blows up and
 * destroys the cannon itself.
 */
using UnityEngine;

public class smallCannon : interactable
{
    /// <summary>
    /// Created on demand by DoStart or PlanUse when no reticle is assigned, and shown only while
    /// aiming.
    /// </summary>
    public cannonReticle reticle;
    Vector2 direction;
    /// <summary>
    /// Base facing: its TrueAngleInt picks the frame of the "cannons" sprite sheet, and its
    /// TrueAngle is the centre of the aiming cone.
    /// </summary>
    public Vector2 mainDirection;
    /// <summary>
    /// Set by PlanUse and cleared at the end of DoUpdate, so a mouse press read in the first update
    /// after aiming opens does not fire.
    /// </summary>
    bool initial;
    public bool destructible;
    float defaultAngle;
    float angMax;
    float angMin;
    GameObject cannonball;


    public override void DoStart()
    {
        // Used directly as an index, so the sprite sheet needs a frame for every value
        // TrueAngleInt can return.
        int tAngle = tools.TrueAngleInt(mainDirection);
        Sprite[] sprites = Resources.LoadAll<Sprite>("cannons");
        this.GetComponent<SpriteRenderer>().sprite = sprites[tAngle];



        if (reticle == null)
        {
            reticle = Instantiate(Resources.Load<GameObject>("cannonReticle")).GetComponent<cannonReticle>();
            reticle.parent = this.gameObject;
            reticle.gameObject.SetActive(false);
        }
        transform.position = tools.RoundVector(transform.position, transform.position.y * 0.01f);
    }

    /// <summary>
    /// Half-width of the aiming cone in radians (pi/8, 22.5 degrees), so the whole cone is 45
    /// degrees wide.
    /// </summary>
    float angleRange = 0.3926991f;
    /// <summary>
    /// Needs an unobstructed line first, then takes the signed angle from mainDirection to the
    /// target and shifts it by one turn when that brings it nearer zero. Example: facing 0.1 and
    /// target 6.2 give 6.1, shifted to about -0.18, which is inside 0.39, so true.
    /// </summary>
    public bool VectorInSights(Vector2 v)
    {
        if (!ClearLineCast(v))
        {
            return false;
        }
        defaultAngle = tools.TrueAngle(mainDirection);
        float targFloat = tools.TrueAngle(v - (Vector2)transform.position);
        float actualAng = targFloat - defaultAngle;


        if (Mathf.Abs(actualAng) > Mathf.Abs(actualAng + Mathf.PI * 2))
        {
            actualAng += Mathf.PI * 2;
        }
        else if (Mathf.Abs(actualAng) > Mathf.Abs(actualAng - Mathf.PI * 2))
        {
            actualAng -= Mathf.PI * 2;
        }
        if (Mathf.Abs(actualAng) < Mathf.Abs(angleRange))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rejects the cannon if it is already claimed this turn or the enemy is out of its sights.
    /// Otherwise it accepts only when the unit is closer to the cannon than to the enemy and the
    /// cannon lies within u.TotalSpending(). Example: cannon 40 away, enemy 100 away, TotalSpending
    /// 50 gives true.
    /// </summary>
    public bool SuitableForAI(unit u, Vector2 enemySpot)
    {
        if (claimedByAIThisTurn)
        {
            return false;
        }
        if (!VectorInSights(enemySpot))
        {
            return false;
        }



        if ((u.truePos - (Vector2)transform.position).magnitude < (u.truePos - enemySpot).magnitude)
        {
            if ((u.truePos - (Vector2)transform.position).magnitude < u.TotalSpending())
            {
                return true;
            }
        }


        return false;
    }

    /// <summary>
    /// Reserves the cannon so that SuitableForAI refuses it; Use clears the flag again.
    /// </summary>
    public void Claim()
    {
        claimedByAIThisTurn = true;
    }

    public override void PlanUse(unit u)
    {
        initial = true;
        // Same on-demand reticle creation as DoStart, in case PlanUse runs first.
        if (reticle == null)
        {
            reticle = Instantiate(Resources.Load<GameObject>("cannonReticle")).GetComponent<cannonReticle>();
            reticle.parent = this.gameObject;
            reticle.gameObject.SetActive(false);
        }

        aiming = true;
        reticle.gameObject.SetActive(true);
        defaultAngle = tools.TrueAngle(mainDirection);
        // Cone bounds wrapped into 0..2pi. Example: facing 0.2 gives angMin = 0.2 - 0.39 = -0.19,
        // which becomes about 6.09.
        angMax = defaultAngle + angleRange;
        if (angMax > Mathf.PI * 2)
        {
            angMax -= Mathf.PI * 2;
        }
        angMin = defaultAngle - angleRange;
        if (angMin < 0)
        {
            angMin += Mathf.PI * 2;
        }
    }

    public override void DoUpdate()
    {
        if (aiming)
        {
            // Aiming is dropped when no unit is selected, when the selected unit is aiming a
            // power, or when it is dragging.
            if (player.inst.selected == null || player.inst.selected.aimingPower != null || player.inst.selected.dragging)
            {
                CancelAim();
                return;
            }
            reticle.gameObject.SetActive(true);
            // This is the mouse position in world space, not a direction; the direction comes from
            // subtracting the cannon position next.
            Vector2 mouseDir = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            float mouseAngle = tools.TrueAngle(mouseDir - (Vector2)transform.position);
            float actualAngle = mouseAngle - defaultAngle;


            // Wraps the offset into -pi..pi so the clamp measures the short way round. Example:
            // facing 6.2 and mouse 0.1 give -6.1, which becomes about 0.18.
            if (actualAngle > Mathf.PI)
            {
                actualAngle -= Mathf.PI * 2;
            }
            else if (actualAngle < -Mathf.PI)
            {
                actualAngle += Mathf.PI * 2;
            }
            // Clamps the barrel to at most angleRange either side of mainDirection; a mouse
            // pointer outside the cone snaps to the nearer edge.
            if (actualAngle > angleRange)
            {
                actualAngle = angleRange;
            }
            else if (actualAngle < -angleRange)
            {
                actualAngle = -angleRange;
            }
            mouseAngle = defaultAngle + actualAngle;

            // Brings the absolute angle back into 0..2pi before it is turned into a vector.
            if(mouseAngle > Mathf.PI * 2)
            {
                mouseAngle -= Mathf.PI * 2;
            }
            else if(mouseAngle < 0)
            {
                mouseAngle += Mathf.PI * 2;
            }

            Vector2 dir = tools.AngleToVector(mouseAngle).normalized;


            RaycastHit2D aimResult = AimCast(dir);


            // With no obstacle in line, the reticle is placed 10000 units out along dir, matching
            // the length of the ray in AimCast.
            if (aimResult.collider != null)
            {
                reticle.transform.position = tools.RoundVector(aimResult.point, 0);
            }
            else
            {
                reticle.transform.position = (Vector2)transform.position + dir * 10000;
            }


            // A fresh left click commits the aim. The direction is queued on the selected unit
            // only if that unit is within range, but aiming closes either way.
            if (FInput.GetMouseButtonDown(0) && !initial)
            {
                player.PermitClick();
                if (player.inst.selected != null)
                {
                    if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range)
                    {
                        player.inst.selected.AddInteract(this, dir);
                    }
                }

                aiming = false;
                reticle.gameObject.SetActive(false);
            }


        }
        else
        {
            reticle.gameObject.SetActive(false);
        }
        initial = false;
        // Any manager state other than 0 forces aiming off every frame.
        if (manager.GetCurrentState() != 0)
        {
            reticle.gameObject.SetActive(false);
            aiming = false;
        }
    }

    public override void CancelAim()
    {
        player.PermitClick();
        aiming = false;
        reticle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Casts up to 10000 units on the full obstacle mask and returns the first entry in the
    /// returned array that is not a child collider of this cannon. If there is none, it returns an
    /// empty hit whose collider is null.
    /// </summary>
    public RaycastHit2D AimCast(Vector2 mouseDir)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, mouseDir, 10000f,  (int)abilityPrefabs.inst.fullObstMask);
        foreach(RaycastHit2D hit in hits)
        {
            if(hit.collider.transform.parent != this.transform)
            {
                return hit;
            }
        }
        return new RaycastHit2D();
    }
    /// <summary>
    /// Returns true when every collider on the line to `to` belongs to this cannon's children, and
    /// also when the line hits nothing.
    /// </summary>
    public bool ClearLineCast(Vector2 to)
    {
        RaycastHit2D[] hits = Physics2D.LinecastAll(transform.position, to, (int)abilityPrefabs.inst.justObstMask);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.transform.parent != this.transform)
            {
                return false;
            }
        }
        return true;
    }

    public override void Use(unit u, Vector2 d)
    {
        // Releases any AI claim and records the firing unit, which is later credited for damage
        // and told when the shot ends.
        claimedByAIThisTurn = false;
        parent = u;
        direction = d;
        Fire();
    }
    Vector2 ctruepos;
    /// <summary>
    /// Units within half this radius of the impact take the full damage (20); others caught in the
    /// circle take RoundToInt(10), which is 10.
    /// </summary>
    float blastRadius = 32;
    int damage = 20;
    bool fired;
    /// <summary>
    /// Distance moved per unit of unit.fdt(); each update the ball advances speed * fdt.
    /// </summary>
    float speed = 1500;
    public override void UseUpdate()
    {



        if (cannonball != null)
        {
            mob.mobActing = true;
            // The ray covers exactly this update's step, so anything the ball would pass through
            // before advancing is found.
            RaycastHit2D[] hits = Physics2D.RaycastAll(ctruepos, direction, speed * unit.fdt(), (int)abilityPrefabs.inst.fullObstHitMask);


            {
                for(int i = 0; i < hits.Length; i++)
                {
                    RaycastHit2D rh = hits[i];
                    // Skips colliders parented to the cannon itself.
                    if (rh.collider != null && rh.collider.transform.parent != this.transform)
                    {

                        unit hitUnit = rh.collider.transform.parent.GetComponent<unit>();
                        // The firing unit's own colliders are passed over, and the scan goes on to
                        // the next hit.
                        if(hitUnit == null || hitUnit != parent)
                        {
                            // At the map edge the shot just ends, with no explosion and no damage.
                            if (rh.collider.tag == "edgeOfMap")
                            {
                                cannonball.GetComponent<ParticleSystem>().Stop();
                                parent.FinishActAbility(false);
                            }
                            else if (hitUnit != null && hitUnit.behavior != null && hitUnit.behavior.dodgeCannons)
                            {
                                hitUnit.behavior.CannonHit();
                            }

                            else
                            {
                                camScript.inst.StartRumble(7, 0.3f, 30);
                                Debug.Log("1");
                                // The damageable component is looked for on the collider first,
                                // then on its parent.
                                if (rh.collider.GetComponent<damageable>() != null)
                                {
                                    rh.collider.GetComponent<damageable>().CannonHit(this);
                                }
                                else if (rh.collider.transform.parent.GetComponent<damageable>() != null)
                                {
                                    rh.collider.transform.parent.GetComponent<damageable>().CannonHit(this);
                                }

                                GameObject splode = Instantiate(Resources.Load<GameObject>("cannonSplode"), hits[i].point, Quaternion.identity);
                                soundPlayer.PlayFromResources("sounds/cannonhit", 1f, 1f);
                                splode.transform.localScale = Vector2.one * 2;
                                splode.transform.position = hits[i].point;
                                cannonball.transform.position = hits[i].point;


                                // Splash damage is applied to every unit whose hitbox overlaps the
                                // blast circle around the impact point.
                                Collider2D[] blasts = Physics2D.OverlapCircleAll(hits[i].point, blastRadius, (int)abilityPrefabs.inst.justHitBoxMask);
                                for (int j = 0; j < blasts.Length; j++)
                                {
                                    unit u = blasts[j].transform.parent.GetComponent<unit>();
                                    if (u != null)
                                    {
                                        if ((u.truePos - hits[i].point).magnitude < blastRadius / 2f)
                                        {
                                            u.Damage(damage, parent, new Vector2(), false);
                                        }
                                        else
                                        {
                                            u.Damage(Mathf.RoundToInt(damage / 2f), parent, new Vector2(), false);
                                        }
                                    } 
                                }

                                cannonball.GetComponent<ParticleSystem>().Stop();
                                parent.FinishActAbility(false);
                            }


                            // Only the first relevant hit is handled in each update, whichever
                            // branch ran.
                            break;
                        }


                    }
                }
 
            }
            // The position still advances in the update where a hit was handled.
            ctruepos += direction * unit.fdt() * speed;



            cannonball.transform.position = tools.RoundVector(ctruepos, 0.01f * ctruepos.y);
        }
    }
    /// <summary>
    /// Works once per turn: if the cannon was already used this turn, the action ends at once with
    /// no shot. Otherwise the ball spawns one step ahead of the cannon (position + direction * fdt
    /// * speed), and a muzzle flash appears 18 units along the shot.
    /// </summary>
    void Fire()
    {


        if (interactedThisTurn)
        {
            parent.FinishActAbility(false);
            return;
        }
        else
        {
            mob.mobActing = true;
        }

        camScript.inst.StartRumble(1f, 0.1f, 30);


        interactedThisTurn = true;
       

        
        soundPlayer.PlayFromResources("sounds/cannonshot", 1f, 1f);
        fired = true;


        


        cannonball = Instantiate(Resources.Load<GameObject>("cannonballparticles"), transform.position, Quaternion.identity);
        ctruepos = (Vector2)(transform.position + (Vector3)direction * unit.fdt() * speed);
        cannonball.transform.position = tools.RoundVector(ctruepos, 0.01f * ctruepos.y);

        GameObject immediateSplode = Instantiate(Resources.Load<GameObject>("valkyrieSplode"), tools.RoundVector((Vector2)transform.position + direction.normalized * 18f, 0.01f * ctruepos.y), Quaternion.identity);

        immediateSplode.transform.localScale = Vector2.one * 1;
    }

    /// <summary>
    /// Spawns three big explosion effects within 10 units, pauses the game briefly, and uses the
    /// quieter sound and rumble when the camera is over 250 units away. Particle systems are paused
    /// and detached so they outlive the Destroy at the end.
    /// </summary>
    public void Detonate()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject pt = Instantiate(Resources.Load("massiveSplode")) as GameObject;
            pt.transform.position = tools.RoundVector((Vector2)transform.position + Random.insideUnitCircle*10, 0.01f * transform.position.y);
        }
        float dist = ((Vector2)Camera.main.transform.position - (Vector2)transform.position).magnitude;
        manager.Pause(0.1f);
        if (dist > 250)
        {
            soundPlayer.PlayFromResources("sounds/golemSplodeFar", 1f, 1f);
            camScript.inst.StartRumble(3f, 1f, 30);
        }
        else
        {
            soundPlayer.PlayFromResources("sounds/golemSplode", 1f, 1f);
            camScript.inst.StartRumble(8f, 1.5f, 30);
        }

        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.Pause();
            ps.transform.parent = null;
        }



        float radius = 58;
        float KBForce = 6;
        float UpForce = 7;
        float delay = 0.5f;
        int damage = 40;

        // Blast of radius 58: units that dodge cannons only get CannonHit, and the rest take 40
        // damage after 0.5 seconds. Knockback is proportional to their offset, and knock-up is 7 *
        // (64 - distance); for example, 20 away gives 308.
        Collider2D[] targets = Physics2D.OverlapCircleAll(transform.position, radius, (int)abilityPrefabs.inst.justHitBoxMask);


        for (int i = 0; i < targets.Length; i++)
        {
            var u = targets[i].transform.parent.GetComponent<unit>();
            if (u != null)
            {
                if (u.behavior != null && u.behavior.dodgeCannons)
                {
                    u.behavior.CannonHit();
                }
                else
                {
                    u.DelayDamage(delay, damage, null, Vector2.zero, true);
                    u.AddKnockBackVelocity((u.truePos - (Vector2)transform.position) * KBForce);
                    u.AddKnockUpVelocity(UpForce * (64 - ((Vector2)transform.position - u.truePos).magnitude));
                    GameObject bp = Instantiate(Resources.Load("blockadeParticles")) as GameObject;
                    bp.transform.parent = u.drawer.drawBody;
                    bp.transform.localPosition = new Vector3(0, 0, 0.1f);
                    u.blockadeParticlesOnMe = bp.GetComponent<ParticleSystem>();
                }
            }
        }
        Destroy(this.gameObject);
    }
}
