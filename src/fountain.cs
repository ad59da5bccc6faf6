/*
 * Throws a healing flask along an arc and spawns a healing fountain for the caster's team where
 * the flask lands. Reset recomputes damage and heal amount from the owner's stats. AimUpdate
 * (player) or AIEvaluateChild (AI) fixes targetPos and calls FinishAiming. StartAbility then works
 * out the throw so the flask reaches targetPos, and ActUpdate moves it each frame until it touches
 * down and ends the action. targetPos is the only aiming result the throw reads, and healAmount is
 * passed to the fountain when the flask lands.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class fountain : ability
{
    /// <summary>
    /// Radius of the circle the reticle shows while aiming; Reset sets it back to 32.
    /// </summary>
    private float radius = 32;

    bool hit = false;

    public Vector2 targetPos;

    private float minDist = 0;
    /// <summary>
    /// Throw distance is clamped to this range while aiming; the AI only throws within 90% of
    /// maxDist, which is 115.2 units.
    /// </summary>
    private float maxDist = 128;

    /// <summary>
    /// Initial upward speed of the flask; together with the owner's knock-up gravity it sets how
    /// long the flask is in the air.
    /// </summary>
    private float jumpVelocity = 200;

    /// <summary>
    /// vialPos and vialVelocity track the flask's ground position, while vialY and vialYVelocity
    /// track its height above that point.
    /// </summary>
    private Vector2 vialVelocity;
    private float vialY;
    private float vialYVelocity;

    private float knockUpV = 35;
    private float knockBackV = 25;

    private int numSmoke = 10;

    private SpriteRenderer vial;

    private SpriteRenderer vialShadow;

    private Vector2 vialPos;

    private int healAmount = 12;

    public override void Reset()
    {
        hit = false;
        code = 13;
        totalCooldown = 5;
        radius = 32;
        name = "Cure";
        // Worked example: strength 30 gives 4 + 3 = 7 damage, and vitality 18 gives a heal of 12 +
        // 3 = 15.
        damage = 4 + Mathf.RoundToInt(GetParentMan().strength / 10f);
        healAmount = 12 + Mathf.RoundToInt(GetParentMan().vitality / 6f);
        autoRadius = 64;
        canUseAdjusted = false;
        canUseAuto = false;
        isHeal = true;
        description = "Unit throws a\nhealing flask\nto a location,\ncreating a healing\nfountain.";
    }

    public override void CancelAim()
    {
        // The reticle is parked far off-screen at x -10000 and detached from the unit, so it no
        // longer follows it.
        if (reticle != null)
        {
            reticle.gameObject.SetActive(false);
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<radialReticle>().parent = null;
            reticle.GetComponent<radialReticle>().radius = radius;
        }
    }

    public override void AimUpdate()
    {
        if (reticle != null)
        {
            reticle.gameObject.SetActive(true);
        }
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(1, radius, 0);
        if (Vector2.Distance(mousePos, parent.truePos) > 0f)
        {
            float distV = Vector2.Distance(mousePos, parent.truePos);
            // Example: with the cursor 200 units away, the distance clamps to 128 and the reticle
            // sits 128 units out in the cursor's direction.
            if (distV > maxDist)
            {
                distV = maxDist;
            }
            if (distV < minDist)
            {
                distV = minDist;
            }
            if (reticle != null)
            {
                reticle.transform.position = tools.RoundVector(parent.truePos + (mousePos - parent.truePos).normalized * distV, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
                reticle.GetComponent<radialReticle>().radius = radius;
            }
            if (reticle != null)
            {
                Vector2 pos = parent.truePos + (mousePos - parent.truePos).normalized * distV;
                // Pulls the target back to the first obstacle on justObstMask between the unit and
                // the clamped point, so no target lies past a wall. This placement replaces the
                // one set just above.
                RaycastHit2D hitRay = Physics2D.Linecast(parent.truePos, pos, abilityPrefabs.inst.justObstMask);
                if (hitRay.collider != null)
                {
                    pos = hitRay.point;
                }
                reticle.transform.position = tools.RoundVector(pos, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
            }
            if (unit.mouseClick && !uiCam.overlapGUI)
            {
                // targetPos is read from the reticle, so it is the clamped, obstacle-limited and
                // rounded point rather than the raw cursor position.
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
        float g = parent.status.knockUpGravity;
        // Time for a launch at jumpVelocity to fall back to its start height is 2v/g. If gravity
        // were 400, returnTime is 200*2/400 = 1 second, and a target 100 units away needs a ground
        // speed of 100 units per second.
        float returnTime = jumpVelocity *2 / g;
        float velo = Vector2.Distance(targetPos, parent.truePos) / returnTime;
        vial = ((GameObject)Object.Instantiate(Resources.Load("vialObj"))).GetComponent<SpriteRenderer>();
        vialShadow = vial.transform.Find("vialShadow").GetComponent<SpriteRenderer>();
        vialVelocity = (targetPos - (Vector2)parent.truePos).normalized * velo;
        vialYVelocity = jumpVelocity;
        vialPos = parent.truePos;
        // The flask starts 7 units up but lands only at height 1. It therefore flies slightly
        // longer than returnTime and lands a little past targetPos.
        vialY = 7;
        soundPlayer.PlaySound(19);
    }

    public override void ActUpdate()
    {
        // The ground position moves at a constant speed while the height is pulled down by
        // gravity. The flask is drawn at ground plus height and its shadow on the ground, both
        // depth-sorted by 0.01 times the ground y.
        vialPos += vialVelocity * unit.fdt();
        vialYVelocity -= parent.status.knockUpGravity * unit.fdt();
        vialY += vialYVelocity * unit.fdt();
        vial.transform.position = tools.RoundVector(vialPos + new Vector2(0, vialY), 0.01f * vialPos.y);
        vialShadow.transform.position = tools.RoundVector(vialPos, 0.01f * vialPos.y);
        if (vialY <= 1)
        {
            // On landing, the fountain is spawned at the ground point and given the caster's team
            // and the heal amount from Reset. Then the effects play, the flask is removed and the
            // action ends.
            GameObject fount = ((GameObject)Object.Instantiate(Resources.Load("healFountain")));
            fount.transform.position = vialPos;
            fount.GetComponent<healingFountain>().team = parent.team;
            fount.GetComponent<healingFountain>().healAmount = healAmount;
            soundPlayer.PlaySound(18);
            soundPlayer.PlayFromResources("clericheal");
            camScript.inst.StartRumble(4, 0.2f);
            vial.GetComponent<anim2D>().Die();
            parent.FinishActAbility(false);
        }
    }

    public override void AIEvaluateChild(int queuePoint)
    {
        unit closest = aiTools.FindClosestEnemy(parent, 500);
        if (closest != null)
        {
            // The AI aims at the closest enemy within 500 only if it is inside 90% of the range
            // from the current drag point. It also needs a clear line from 6 units above that
            // point and no obstacle in a 16 by 16 box around it. It then throws at the enemy's
            // home position.
            if (Vector2.Distance(parent.GetCurrentDragPoint(), closest.GetHome()) < maxDist * 0.9f)
            {
                if (Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0, 6), closest.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
                {
                    Vector2 oBS = new Vector2(8, 8);
                    if (Physics2D.OverlapArea(parent.GetCurrentDragPoint() + -(oBS), parent.GetCurrentDragPoint() + oBS, abilityPrefabs.inst.justObstMask) == null)
                    {
                        parent.aimingPower = this;
                        targetPos = closest.GetHome();
                        parent.spendingLeft = 0;
                        FinishAiming();
                    }
                }
            }
        }
    }
}
