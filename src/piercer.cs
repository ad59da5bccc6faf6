/*
 * Fires a single piercing arrow after a wind-up. The direction comes from one of three places: the
 * cursor in AimUpdate, a lead on a moving target when StartAbility auto-tracks, or AIEvaluateChild
 * for AI units. ActUpdate runs in two phases joined by alreadyFired and timer. It first waits
 * fullTimer and calls Fire, then waits another half second before it finishes and restores the
 * weapon sprite. Reset clears alreadyFired, and StartAbility loads timer, so both must run before
 * ActUpdate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class piercer : ability
{
    SpriteRenderer sr;
	bool alreadyFired;
	float arrowVelocity = 1600;
	Vector2 origin = new Vector2(0,6);
	bool pressing;
	/// <summary>
	/// Flight time used by the AI range check: 1600 x 5 gives 8000 units.
	/// </summary>
	float arrowTimer = 5; //max predict

	public Vector2 direction = Vector2.one;
	float timer = 1;
    float fullTimer = 1;

    public piercer()
    {
    	code = 17;
        name = "Piercer";
        description = "Unit fires an\narrow that\npierces enemies.";
    }

    public override void SetStats(man m)
    {
    	totalCooldown = 3;
    	numHits = -1;
        // Strength 4 gives 5 damage.
        damage = 1 + m.strength;
        
        firesOver = true;
    }

    public override void Reset()
    {
    	firesOver = true;
        alreadyFired = false;

        autoRadius = 48;
        // Faster units wind up sooner: speed 30 gives 0.7 - 0.13 = 0.57 seconds.
        fullTimer = 0.7f - (float)GetParentMan().speed * 0.004333333333333f;
        if(sr != null)
            sr.sprite = null;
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
        // The sprite object is fetched on the first aim, and it is reparented every frame to the
        // draw body when one exists.
        if(sr == null) 
        {
            sr = spriteRef.GetSpriteObject("annihilateSR").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0,8,0);
        }
        if(parent.drawer.drawBody != null)
            sr.transform.parent = parent.drawer.drawBody;
        else
            sr.transform.parent = parent.transform;
        SetWeaponSprite(null);
        Vector2 p = Camera.main.ScreenToWorldPoint(FInput.mousePosition);

        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(p - parent.truePos), false);

        SetReticle(0, 0, 0);

        if(Vector2.Distance(p, parent.truePos) > 0)
        {
            // The reticle is projected 2000 units along the cursor direction and pulled back to
            // the first hit on justObstMask.
            float dist = 2000;
            if(reticle != null) 
            {
                Vector2 pos = parent.truePos + (p - parent.truePos).normalized * dist;
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos + origin, pos, abilityPrefabs.inst.justObstMask);
                if(hit.collider != null)
                {
                    pos = hit.point;
                }
                reticle.transform.position = tools.RoundVector(pos, -80);
                reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
            }

            // A click off the GUI sets pressing and passes the check below in the same frame, and
            // a click over the GUI clears pressing instead.
            if (unit.mouseClick && uiCam.overlapGUI == false)
            {
                pressing = true;
            }
            if (unit.mouseClick && uiCam.overlapGUI == false && pressing)
            {
                // Stored as a unit vector, and Fire scales it by arrowVelocity.
                direction = (p - parent.truePos).normalized;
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
            else if(unit.mouseClick)
                pressing = false;
        }
        else
        {
            if(reticle != null)
                reticle.transform.position = new Vector3(-10000, 0, 0);
        }

        if(p.y > parent.truePos.y)
        {
            if(sr != null)
                sr.transform.localPosition = new Vector3(0,6,1);
            parent.facingUp = true;
        }
        else
        {
            if(sr != null)
                sr.transform.localPosition = new Vector3(0,6,-1);
            parent.facingUp = false;
        }
    }

    public override void ActUpdate()
    {
        if(!alreadyFired)
        {
            timer -= unit.fdt();
            if(timer < 0) 
            {
                Fire();
                alreadyFired = true;
                // Fire has already set alreadyFired, and the bow holds for 0.5 seconds before the
                // ability finishes.
                timer = 0.5f;
            }
        }
        else
        {
            timer -= unit.fdt();
            if(timer < 0)
            {
                sr.sprite = null;
                parent.FinishActAbility();
                ResetWeaponSprite();
            }
        }
    }

    public override void StartAbility()
    {
        if(sr == null) 
        {
            // When no aim ever created the sprite, as on the AI path, a different sprite object is
            // fetched here.
            sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0,8,0);
        }
        if(useAutoTrack)
        {
            unit target = FindInAutoCircle(true, false, false, false);
            if(target != null)
            {
                // Leads the target by its last-frame velocity times the predicted delay (flight
                // time plus wind-up): 800 units away, moving 40 per second, with a 0.5 second
                // wind-up, the aim shifts 40 x (0.5 + 0.5) = 40 units ahead. With no target found,
                // direction keeps its last value.
                Vector2 targetPos = target.truePos + (target.truePos - target.prevPos) / unit.fdt() * ((target.truePos - parent.truePos).magnitude / arrowVelocity + fullTimer);
                direction = (targetPos - parent.truePos).normalized;
            }
        }
        else
            direction = (clickPos - parent.truePos).normalized;
        parent.moving = false;
        SetWeaponSprite(null);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
        timer = fullTimer;

        float y = -1;
        // The bow is raised 6 only when its parent is a unit, otherwise it sits 1 unit down.
        if(sr != null && sr.transform.parent != null && sr.transform.parent.GetComponent<unit>() != null) 
            y = 6;

        if (direction.y > 0)
        {
            if(sr != null)
                sr.transform.localPosition = new Vector3(0,y,1);
            parent.facingUp = true;
        }
        else
        {
            if(sr != null)
                sr.transform.localPosition = new Vector3(0,y,-1);
            parent.facingUp = false;
        }
    }

    //Fire!
    void Fire()
    {
        alreadyFired = true;
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), true);
        GameObject go = Object.Instantiate(abilityPrefabs.inst.marksmanArrow);
        // The arrow flies at 1600 units per second, and OverrideStart runs after every field is
        // set.
        go.GetComponent<arrow>().velocity = direction * arrowVelocity;
        go.GetComponent<arrow>().truePos = parent.truePos + origin;
        go.GetComponent<arrow>().team = parent.team;
        go.GetComponent<arrow>().damage = damage;
        go.GetComponent<arrow>().parent = parent;
        go.GetComponent<arrow>().pierceEnemies = true;
        go.GetComponent<arrow>().OverrideStart();
        soundPlayer.PlaySound(29);
        soundPlayer.PlaySound(30);
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target = aiTools.FindClosestEnemy(parent, 500, false, false, false);

        // AI commits only when the target's home is within 8000 units of the drag point and a line
        // to it meets no obstacle, then aims straight at that home and zeroes spendingLeft.
        if(target != null && Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < arrowVelocity * arrowTimer &&
            Physics2D.Linecast(parent.GetCurrentDragPoint(), target.GetHome(), abilityPrefabs.inst.justObstMask).collider == null) // but assumes ur in ur home
        {
            parent.aimingPower = this;
            direction = (target.GetHome() - parent.GetCurrentDragPoint()).normalized;
            
            parent.spendingLeft = 0;
            FinishAiming();
        }
    }
}
