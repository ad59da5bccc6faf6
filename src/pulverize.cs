/*
 * Makes the unit leap to a chosen point and crush enemies around it when it lands. AimUpdate picks
 * the landing point, clamped to 10 to 96 units from the unit and stopped at obstacles, and
 * AIEvaluateChild sets it for AI units. StartAbility launches the parent with a knock-up and a
 * horizontal velocity chosen so the arc reaches that point. ActUpdate waits until the parent is no
 * longer knocked up and then handles the landing: it damages and knocks back every enemy hitbox
 * within radius and plays effects. After that it either hops again or finishes, depending on
 * hitsLeft.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class pulverize : ability
{
	public Vector2 targetPos;
	float radius = 8;
	float minDist = 10;
	float maxDist = 96;
	float speed;
	bool hit;
	bool firstHop;
	/// <summary>
	/// StartAbility sets this to 1, so the first landing brings it to 0 and finishes the ability.
	/// </summary>
	int hitsLeft = 2;
	float jumpVelocity = 150;
	float knockUpV = 75;
	float knockBackV = 17;
	GameObject aerialParticles;
	int numSmoke = 10;

	public pulverize()
	{
		code = 13;
        totalCooldown = 2;
        name = "Pulverize";
        description = "Unit leaps to \ntarget, crushing nearby enemies.";
	}

	public override void Reset ()
	{
		hit = false;
		code = 13;
        totalCooldown = 2;
        name = "Pulverize";
        description = "Unit leaps to \ntarget, crushing nearby enemies.";

        damage = 4;

        autoRadius = 64;

        canUseAdjusted = false;
        canUseAuto = false;
	}

	public override void SetStats(man m)
	{
		damage = 4;
	}

	public override void CancelAim()
    {
        reticle = abilityPrefabs.inst.leapReticle;
        if (reticle != null)
        {
            reticle.transform.position = new Vector3(-10000, 0, 0);
            reticle.GetComponent<radialReticle>().parent = null;
        }
    }

	public override void AimUpdate()
	{
		Vector2 p = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        SetReticle(1, 0, 0);
        if(Vector2.Distance(p, parent.truePos) > 0)
        {
	        float dist = Vector2.Distance(p, parent.truePos);
	        // Clamp to the leap range: a cursor 150 away gives 96, and one 4 away gives 10.
	        if(dist > maxDist) dist = maxDist;
	        if(dist < minDist) dist = minDist;

            if(reticle != null) 
            {
                reticle.transform.position = tools.RoundVector(parent.truePos + (p - parent.truePos).normalized * dist, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
            }
            
            if(reticle != null) 
            {
                // The clamped point is pulled back to the first obstacle on obstMask, and this
                // position replaces the one set just above.
                Vector2 pos = parent.truePos + (p - parent.truePos).normalized * dist;
                RaycastHit2D hit = Physics2D.Linecast(parent.truePos, pos, abilityPrefabs.inst.obstMask);
                if(hit.collider != null)
                {
                    pos = hit.point;
                }
                reticle.transform.position = tools.RoundVector(pos, -80);
                reticle.GetComponent<radialReticle>().parent = parent;
            }

            if (unit.mouseClick && uiCam.overlapGUI == false)
            {
            	// Repeats the clamp and obstacle clip so the stored landing point matches the
            	// reticle.
            	targetPos = parent.truePos + (p - parent.truePos).normalized * dist;
                RaycastHit2D targetHit = Physics2D.Linecast(parent.truePos, targetPos, abilityPrefabs.inst.obstMask);
                if(targetHit.collider != null)
                {
                    targetPos = targetHit.point;
                }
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
            if(reticle != null)
                reticle.transform.position = new Vector3(-10000, 0, 0);
        }
	}

	public override void StartAbility()
	{
        firstHop = true;
        parent.status.knockUpGravity = 300;

        Debug.Log(targetPos);
        hitsLeft = 1;
        float g = parent.status.knockUpGravity;
        // The time to land is twice the jump velocity over gravity: 150 x 2 / 300 = 1 second.
        float hang = (jumpVelocity * 2 / g); //seconds to land
        speed = Vector2.Distance(targetPos, parent.truePos) / hang;
        speed = speed * 0.65f;

        // The horizontal push is the distance over hang time, scaled by 0.65: a 96-unit leap gives
        // 62.4.
        parent.AddKnockBackVelocity((targetPos - parent.truePos).normalized * speed);
        parent.AddKnockUpVelocity(jumpVelocity);
        // Five smoke puffs are spawned at random points within 0.3 x radius, lifted 0 to 12 units,
        // with z following y.
        for (int i = 0; i < numSmoke/2; i++)
        {
            GameObject go = Object.Instantiate(abilityPrefabs.inst.kickSmoke);
            go.transform.position = parent.truePos + (Vector2)UnityEngine.Random.insideUnitCircle * radius * 0.3f;
            float f = UnityEngine.Random.Range(0, 12f);
            go.transform.position = go.transform.position + new Vector3(0, f, 0.01f * go.transform.position.y);
            go.transform.parent = spriteRef.GetTransform();
        }
        soundPlayer.PlaySound(19);
    }

    public override void ActUpdate()
    {
        // The landing counts as the moment the parent is no longer knocked up.
        if (!parent.status.knockedUp) //*not* knockupgravity
        {
            if (aerialParticles != null)
                Object.Destroy(aerialParticles);

            Collider2D[] c = Physics2D.OverlapCircleAll(parent.truePos, radius, abilityPrefabs.inst.justHitBoxMask);
            bool hit = false;
            for (int i = 0; i < c.Length; i++)
            {
                // Expects each hitbox collider to be a child of its unit's transform.
                unit u = c[i].transform.parent.GetComponent<unit>();
                if (u != null && u.team != parent.team)
                {
                    int dmgToDo = damage;
                    // The first landing deals the full 4 damage, and any later landing deals 1.
                    if(!firstHop) dmgToDo = 1;
                    u.Damage(dmgToDo, parent, new Vector2());
                    u.AddKnockBackVelocity((u.truePos - parent.truePos).normalized * knockBackV);
                    u.AddKnockUpVelocity(knockUpV);
                    if (!hit)
                    {
                        hit = true;
                        soundPlayer.PlaySound(1);
                    }
                }
            }

            GameObject go = Object.Instantiate(Resources.Load("pulverizeSplode"), parent.truePos, Quaternion.identity) as GameObject;
            camScript.inst.StartRumble(5, 0.7f, 30);
            soundPlayer.PlaySound(18);
            soundPlayer.PlayFromResources("sounds/cannonhit");
            // Landing halves the parent's remaining horizontal velocity.
            parent.status.knockBackVelocity = parent.status.knockBackVelocity / 2;
            firstHop = false;

            hitsLeft--;
            if(hitsLeft > 0)
            {
                // Each later hop is weaker: with hitsLeft 1, z is 3, giving a third of the speed
                // and jump.
                float z = 4 - hitsLeft;
                parent.AddKnockBackVelocity((targetPos - parent.truePos).normalized * speed / z);
                parent.AddKnockUpVelocity(jumpVelocity / z);
            }
            else
            {
                parent.FinishActAbility();
            }
        }
	}

    public override void AIEvaluateChild(int queuePoint)
    {
        unit target = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        // AI commits only when the target's home is within 86.4 units (0.9 x 96) and a line from 6
        // above the drag point reaches it unblocked.
        if(target != null && Vector2.Distance(parent.GetCurrentDragPoint(), target.GetHome()) < maxDist * 0.9f &&
            Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0, 6), target.GetHome(), abilityPrefabs.inst.obstMask).collider == null) // but assumes ur in ur home
        {
            Vector2 size = new Vector2(8, 8);
            // The 16 by 16 area around the drag point must also be free of obstacles.
            if(Physics2D.OverlapArea(parent.GetCurrentDragPoint() - size, parent.GetCurrentDragPoint() + size, abilityPrefabs.inst.obstMask) == null)
            {
                parent.aimingPower = this;
                targetPos = target.GetHome();
                parent.spendingLeft = 0;
                FinishAiming();
            }
        }
    }
}
