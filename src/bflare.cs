/*
 * Throws a vial along a ballistic arc and spawns a flare object where it lands. Aiming places a
 * radial reticle toward the mouse within maxDist and stops it at the first obstacle, and a click
 * stores that point in targetPos. StartAbility launches the vial with a horizontal speed matched
 * to the arc's flight time. ActUpdate moves the vial each step until its height drops to 1 or
 * less, then spawns the flare and finishes. The AI aims at the closest enemy's home, and
 * AIDesiredPosition asks the commander for a heal target.
 */
using UnityEngine;

public class bflare : ability
{
    
    bool hit = false ; 

    public Vector2 targetPos;
    
    float minDist ; 

    Vector2 vialVelocity;
    float vialY;
    float vialYVelocity;
    SpriteRenderer vial;
    SpriteRenderer vialShadow;

    Vector2 vialPos;

    float radius = 32f; 

    float maxDist = 300; 

    float jumpVelocity = 200; 

    float knockUpV = 35;
    float knockBackV = 25; 
    int numSmoke = 10;

    int healAmount = 12; 
    int initialDamage = 2; 
    int damageOverTime = 2; 

    unit wantToHeal;

    public bflare() : base()
    {
        code = 13; 
        totalCooldown = 2;
        radius = 24;
        name = "Flare";
        description = "Unit illuminates an\narea until the end of\n the next turn.";

    }
    public float Range()
    {
        return maxDist;
    }
    public override void Reset()
    {
        firesOver = true;
        hit = false;
        code = 13; 
        totalCooldown = 2;
        radius = 24;
        autoRadius = 64f;
        canUseAdjusted = false;
        canUseAuto = false;
        isHeal = true;
    }
    public override void CancelAim()
    {
        if (reticle != null)
        {
            // The reticle is deactivated and parked off-screen here; AimUpdate reactivates it.
            reticle.gameObject.SetActive(false);
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<radialReticle>().parent = null;
            reticle.GetComponent<radialReticle>().radius = radius;
        }
    }

    public override void AimUpdate()
    {
        if(reticle != null)
        {
            reticle.gameObject.SetActive(true);
        }
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(1, radius);
        if (Vector2.Distance(mousePos, parent.truePos) > 0)
        {
            float distFromMouse = Vector2.Distance(mousePos, parent.truePos);
            // The mouse distance is clamped between minDist and maxDist before the reticle is
            // placed.
            if (distFromMouse > maxDist)
            {
                distFromMouse = maxDist;
            }
            if( distFromMouse < minDist)
            {
                distFromMouse = minDist; 
            }

            if (reticle != null)
            {
                reticle.transform.position = tools.RoundVector(parent.truePos + (mousePos - parent.truePos).normalized * distFromMouse, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
                reticle.GetComponent<radialReticle>().radius = radius;

            }
            if (reticle != null)
            {
                // This second placement replaces the first, using the clamped point pulled back to
                // the obstacle hit point when one lies on the line.
                Vector2 testTarget = parent.truePos + (mousePos - parent.truePos).normalized * distFromMouse;
                RaycastHit2D rc = Physics2D.Linecast(parent.truePos, testTarget, abilityPrefabs.inst.justObstMask);
                if (rc.collider != null)
                {
                    testTarget = rc.point;
                }
                reticle.transform.position = tools.RoundVector(testTarget, -80);
                reticle.GetComponent<radialReticle>().parent = parent;

            }
            if (unit.mouseClick && !uiCam.overlapGUI)
            {

                // targetPos takes the reticle's rounded position, not the raw mouse point.
                targetPos = reticle.transform.position;

                if (reticle != null)
                {
                    reticle.transform.position = new Vector3(-10000, 0, 0);
                    reticle.GetComponent<radialReticle>().parent = null;
                }

                FinishAiming();
            }
        }
        else
        {
            if (reticle != null)
            {
                reticle.transform.position = new Vector3(-10000, 0, 0);
            }
        }
    }
    public override void StartAbility()
    {
       float gravity = parent.status.knockUpGravity;

       // Flight time is how long an upward speed takes to return to launch height, 2v/g: with
       // jumpVelocity 200 and a gravity of 400 that is 1, so a target 150 away gives a horizontal
       // speed of 150.
       float jumpDuration = (jumpVelocity * 2) / gravity;
       float vialVelocityForward = Vector2.Distance(targetPos, parent.truePos) / jumpDuration;

        vial = (Object.Instantiate(Resources.Load("bflareObj"), parent.truePos, Quaternion.identity) as GameObject).GetComponent<SpriteRenderer>();

        vialVelocity = (targetPos - parent.truePos).normalized * vialVelocityForward;
        vialYVelocity = jumpVelocity;

        vialPos = parent.truePos;
        vialY = 7;

        soundPlayer.PlayFromResources("bowFire", 1f, 1f);

    }
    public override void ActUpdate()
    {
        // Horizontal position moves at constant speed, while gravity is taken from the vertical
        // speed before the height is updated.
        vialPos += vialVelocity * unit.fdt();
        vialYVelocity -= (parent.status.knockUpGravity * unit.fdt() );
        vialY += vialYVelocity * unit.fdt();
        vial.transform.position = tools.RoundVector(vialPos + new Vector2(0, vialY), 0.01f * vialPos.y);
        // The vial starts 7 units up and counts as landed once its height falls to 1 or below.
        if(vialY <= 1)
        {
            GameObject flare = (GameObject)(Object.Instantiate(Resources.Load("flare")));
            soundPlayer.PlayFromResources("felinaWoosh", 1f, 1f);

            flare.transform.position = vialPos;
            Object.Destroy(vial);
            parent.FinishActAbility(false);

        }
    }
    public override void AIEvaluateChild(int queuePoint)
    {
       unit target = aiTools.FindClosestEnemy(parent, 500, false);
       // The AI throws only at the nearest enemy found within 500, and only when that enemy's home
       // is under 270 (0.9 × maxDist) from the drag point, the line from six units above the drag
       // point is free of obstacles, and a 16 by 16 box around the drag point holds none.
       if (target != null && (Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < maxDist * 0.9f))
       {
            if(Physics2D.Linecast(parent.GetCurrentDragPoint() +new Vector2(0,6), target.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
            {
                Vector2 testArea = new Vector2(8, 8);
                if (Physics2D.OverlapArea(parent.GetCurrentDragPoint() - testArea, parent.GetCurrentDragPoint() + testArea, abilityPrefabs.inst.justObstMask) == null)
                {
                    parent.aimingPower = this;
                    targetPos = target.GetHome();
                    parent.spendingLeft = 0;
                    FinishAiming();
                }
            }
        }
    }
    public override Vector2 AIDesiredPosition()
    {
        Debug.Log(name);
       wantToHeal = null;
       // Vector2.zero is returned when there is no commander or no heal target.
       if(parent.commander == null)
       {
            return Vector2.zero;
       }
       unit h = parent.commander.FindHealTarget(parent);
       if(h != null )
       {
           return h.GetHome();
       }
        return Vector2.zero;
    }
    
    
}
