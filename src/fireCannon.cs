/*
 * Fires a projectile from a deployed cannon. AimUpdate requires cannoneerDeployed, turns the body
 * to one of eight frames toward the mouse and commits a direction on click. StartAbility loads the
 * fuse into the timer. ActUpdate counts that fuse down, calls Fire to spawn the projectile, and
 * runs UseUpdate every frame to move it. The projectile sweeps along direction at shotVelocity
 * until it meets the map edge or something else; on any other hit it explodes and damages nearby
 * units, and the act ends either way.
 */
using UnityEngine;

public class fireCannon : ability
{
    private bool pressing;

    float timer = 1;
    float fullTimer = 1;
    int fuse;

    SpriteRenderer sr;
    bool alreadyFired;

    Sprite[] frames;

    public GameObject cannonball;
    float shotVelocity = 1300;

    /// <summary>
    /// Reset overwrites this with 12.
    /// </summary>
    int damage = 20;

    public Vector2 direction = Vector2.one;
    Vector2 origin = new Vector2(0, 6);
    float blastRadius = 32;

    public fireCannon()
    {
        code = 5;
        totalCooldown = 0;
        autoRadius = 64;
        name = "Fire Cannon";
        description = "Unit fires its \ndeployed cannon..";
    }

    public override void Reset()
    {
        alreadyFired = false;
        // Loads the deployed cannon's sprite sheet; AimUpdate and StartAbility index into it with
        // an angle from 0 to 7.
        frames = Resources.LoadAll<Sprite>("mobs/cannoneer_deployed");
        if (sr == null)
        {
            sr = spriteRef.GetSpriteObject("deployFireCannonSR").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0, 8, 0);
        }
        if (parent.drawer.drawBody != null)
        {
            sr.transform.parent = parent.drawer.drawBody;
        }
        else
        {
            sr.transform.parent = parent.transform;
        }
        sr.sprite = null;

        code = 5;
        totalCooldown = 0;
        autoRadius = 64;
        name = "Fire Cannon";
        damage = 12;
        // Faster units get a shorter value, e.g. speed 30 gives 0.7 - 0.13 = 0.57 s.
        fullTimer = .7f - GetParentMan().speed * 0.004333333f;
        description = "Unit fires its \ndeployed cannon..";
        canUseAdjusted = false;
        canUseAuto = false;

        fuse = 0;
    }

    public override void CancelAim()
	{
        SetReticle(0, 0, 0);
        if (reticle != null)
        {
			reticle.transform.position = new Vector3(-10000, 0, 0);
			reticle.GetComponent<abilityReticle>().parent = null;
        }
    }

    public override void AimUpdate()
    {
        // Aiming is cancelled at once if the cannon has not been deployed.
        if (!parent.cannoneerDeployed)
        {
            parent.aimingPower = null;
            CancelAim();
            return;
        }

        SetWeaponSprite(null);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        
        sr.sprite = null;

        SetReticle(0, 0, 0);

        // Splits the direction to the mouse into 8 sectors and shows the matching cannon frame.
        int i = tools.TrueAngleInt(mousePos - parent.truePos, 8);
        parent.drawer.body.GetComponent<mobDrawer>().SetSprite(frames[i]);

        if (Vector2.Distance(mousePos, parent.truePos) > 0)
        {
            float range = 2000;

            if (reticle != null)
            {
                Vector2 clayput = parent.truePos + (mousePos - parent.truePos).normalized * range;

                // The reticle reaches up to 2000 units and stops at the first obstacle on the
                // justObstMask layers.
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos + origin, clayput, abilityPrefabs.inst.justObstMask);
                if (hit.collider != null)
                {
                    clayput = hit.point;
                }

                reticle.transform.position = tools.RoundVector(clayput, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }


            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                pressing = true;
            }

            if (unit.mouseClick && !uiCam.overlapGUI && pressing)
            {
                direction = (mousePos - parent.truePos).normalized;
                if (reticle != null)
                {
					reticle.transform.position = new Vector3(-10000, 0, 0);
					reticle.GetComponent<abilityReticle>().parent = null;
                }
                ResetWeaponSprite();
                FinishAiming();

                sr.sprite = null;
                pressing = false;
            }
            else
            {
                if (unit.mouseClick)
                {
                    pressing = false;
                }
            }
        }
        else
        {
            if (reticle != null)
            {
                reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }

        // Puts the overlay sprite just behind or in front of the body depending on whether the
        // mouse is above the unit.
        if (mousePos.y > parent.truePos.y)
        {
            sr.transform.localPosition = new Vector3(0, -1, 1);
            parent.facingUp = true;
        }
        else
        {
            sr.transform.localPosition = new Vector3(0, -1, -1);
            parent.facingUp = false;
        }
    }

    public override void ActUpdate()
    {
        UseUpdate();
        // The fuse counts down once, Fire is called a single time, and alreadyFired keeps it from
        // repeating.
        if (!alreadyFired)
        {
            timer -= unit.fdt();
            if (timer < 0)
            {
                Fire();
                alreadyFired = true;
                timer = .5f;
            }
        }
    }

    public override void StartAbility()
    {
        int angle = tools.TrueAngleInt(direction, 8);
        // Turns the cannon toward the direction chosen while aiming.
        parent.drawer.body.GetComponent<mobDrawer>().SetSprite(frames[angle]);

        if (cannonball != null)
        {
            // Any projectile left over from an earlier shot is removed before a new one can be
            // spawned.
            Object.Destroy(cannonball);
        }
        // The fuse set by ButtonPressed becomes the delay before firing, from 0 to 5 seconds.
        timer = fuse;
    }

    public override void ButtonPressed()
    {
        // Each press adds one second of fuse, wrapping from 5 back to 0.
        fuse += 1;
        if (fuse > 5)
        {
            fuse = 0;
        }
    }

    public void UseUpdate()
    {
        if (cannonball != null)
        {
            mob.mobActing = true;
            RaycastHit2D[] hits;
            // Casts only over the distance the projectile moves this frame, e.g. 1300 * 0.016 ≈ 21
            // units at 60 fps.
            hits = Physics2D.RaycastAll(ctruepos, direction, speed * unit.fdt(), abilityPrefabs.inst.fullObstHitMask);

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit2D hit = hits[i];
                if (hit.collider != null)
                {
                    // Hits on the firing unit's own colliders are skipped, so the shot cannot
                    // strike its owner.
                    if (hit.collider.transform.parent != parent.transform)
                    {
                        unit u = hit.collider.transform.parent.GetComponent<unit>();
                        if (u == null || u != parent)
                        {
                            // Reaching the map edge stops the particles and ends the act without
                            // an explosion.
                            if (hit.collider.tag == "edgeOfMap")
                            {
                                cannonball.GetComponent<UnityEngine.ParticleSystem>().Stop();
                                parent.FinishActAbility();
                            }
                            else if (u != null && u.behavior != null && u.behavior.dodgeCannons)
                            {
                                u.behavior.CannonHit();
                            }
                            else
                            {
                                camScript.inst.StartRumble(7, .3f, 30);
                                Debug.Log("1");
                                // The cannon-hit notification goes to a damageable on the collider
                                // itself, or else to one on its parent.
                                if (hit.collider.GetComponent<damageable>() != null)
                                {
                                    hit.collider.GetComponent<damageable>().CannonHit();
                                }
                                else if (hit.collider.transform.parent.GetComponent<damageable>() != null)
                                {
                                    hit.collider.transform.parent.GetComponent<damageable>().CannonHit();
                                }

                                GameObject go = Object.Instantiate(Resources.Load<GameObject>("cannonSplode"), hits[i].point, Quaternion.identity) as GameObject;
                                soundPlayer.PlayFromResources("sounds/cannonhit", 1, 1);
                                go.transform.localScale = Vector2.one * 2;
                                go.transform.position = hits[i].point;
                                cannonball.transform.position = hits[i].point;

                                Collider2D[] cols = Physics2D.OverlapCircleAll(hits[i].point, blastRadius, abilityPrefabs.inst.justHitBoxMask);

                                for (int q = 0; q < cols.Length; q++)
                                {
                                    unit u2 = cols[q].transform.parent.GetComponent<unit>();
                                    if (u2 != null)
                                    {
                                        // Units within 16 units of the impact take full damage;
                                        // those further out but inside the 32-unit circle take
                                        // half, e.g. 12 becomes 6.
                                        if ((u2.truePos - hits[i].point).magnitude < blastRadius / 2)
                                        {
                                            u2.Damage(damage, parent, new Vector2());
                                        }
                                        else
                                        {
                                            u2.Damage(Mathf.RoundToInt(damage / 2f), parent, new Vector2());
                                        }
                                    }
                                }
                                cannonball.GetComponent<UnityEngine.ParticleSystem>().Stop();
                                parent.FinishActAbility();
                            }
                            // Only the first hit in the array that is not the owner is handled
                            // each frame.
                            break;
                        }
                    }
                }
            }

            // The projectile moves by its own position variable, and the transform gets a rounded
            // copy with a depth taken from y.
            ctruepos += direction * unit.fdt() * speed;
            cannonball.transform.position = tools.RoundVector(ctruepos, .01f * ctruepos.y);
        }
    }

    Vector2 ctruepos;
    float speed;
    void Fire()
    {
        speed = shotVelocity;
        mob.mobActing = true;
        camScript.inst.StartRumble(1, .1f, 30);
        soundPlayer.PlayFromResources("sounds/cannonshot", 1, 1);
        alreadyFired = true;
        cannonball = Object.Instantiate(Resources.Load<GameObject>("cannoneer_shot_particles"), parent.transform.position, Quaternion.identity) as GameObject;
        // The projectile starts one frame's travel ahead of the unit, so the first sweep begins
        // just past the cannon.
        ctruepos = parent.transform.position + (Vector3)direction * unit.fdt() * shotVelocity;
        cannonball.transform.position = tools.RoundVector(ctruepos, .01f * ctruepos.y);
        // A muzzle flash appears 18 units out along the firing direction.
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("valkyrieSplode"), tools.RoundVector((Vector2)parent.transform.position + direction.normalized * 18, .01f * ctruepos.y), Quaternion.identity) as GameObject;
        go.transform.localScale = Vector2.one * 1;
    }

}
