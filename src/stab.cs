/*
 * Implements a short dash attack that stabs the first enemy in its path; when the caster began it
 * from stealth, it deals double damage and steals all the target's items. AimUpdate or
 * AIEvaluateChild fixes the dash direction, and StartAbility sets facing, sword sprite and
 * starting speed. ActUpdate then accelerates the unit, casts a ray ahead each frame through
 * RayTest, and calls Finish on a hit, a wall, or once it has slowed to a stop. The velocity field
 * holds only a direction; speed lives in currentSpeed.
 */
using UnityEngine;
public class stab : ability {
    private UnityEngine.Vector2 swordOrigin = new Vector2(0,6);
	private bool hitYet;
    /// <summary>
    /// Overwritten in SetStats with range / fullTimer so a full-speed dash over fullTimer covers
    /// the range; range 60 gives 400.
    /// </summary>
    private float chargeSpeed = 300;
	private float acceleration = 3500;
	private unit hit;
	public Vector2 velocity;
	private float timer;
	private float fullTimer = .15f;
	private bool pressing;
	private float currentSpeed;
	/// <summary>
	/// Taken from the caster's stealth at the start of the dash; it doubles damage and triggers
	/// item theft in RayTest.
	/// </summary>
	private bool backstab;
    private float smokeTimer;
    private float stepTimer;
	private float hitVelocity;
    /// <summary>
    /// Grace period after a dodged hit, during which RayTest ignores everything, so the dash passes
    /// the dodger.
    /// </summary>
    private float noDamageTimer;
	public stab(){
		name = "Rob";
        description = "Unit stabs in a\ndirection, pilfering\nitems from non-alerted\nenemies.";
    }
	public override void SetStats(man m){
		totalCooldown = 2;
		canUseAuto = false;
		canUseAdjusted = false;
		// With strength 10, damage is 6; RayTest then deals 12 from stealth and 1 + 6/2 = 4
		// otherwise.
		damage = 1+m.strength/2;
        dmg_formulae = "%STR/2 + 1";
        range = 30+m.range*10;
        rng_formulae = "%RNGx10 + 30";
        chargeSpeed = range/fullTimer;
        numHits = 1;
	}
	public override void Reset(){
        swordOrigin = new Vector2(0,6);
	    code = 4;
		hitYet = false;
		unstealths = false;
		hit = null;
		timer = fullTimer;
        smokeTimer = 0;
		autoRadius = 32;
        noDamageTimer = 0;
	}
	public override void CancelAim(){
		SetReticle(0,0,0);
		if(reticle != null){ 
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<abilityReticle>().parent = null;
		}
	}
	public override void AimUpdate(){
		Vector2 mousePoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		SetReticle(0,0,0);
		if(Vector2.Distance(mousePoint,parent.truePos)>0){
			// chargeSpeed * fullTimer equals the range, so the reticle shows the full dash length,
			// cut short at the first obstacle from the sword origin.
			float realRange = chargeSpeed*fullTimer;
			if(reticle != null){
				Vector2 gp = parent.truePos + swordOrigin + (mousePoint - (parent.truePos+swordOrigin)).normalized*realRange;
                RaycastHit2D rch = Physics2D.Linecast(parent.truePos + swordOrigin, gp, abilityPrefabs.inst.obstMask);
                if(rch.collider != null){
                    gp = rch.point;
                }
                reticle.transform.position = tools.RoundVector(gp,-80);
				reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = swordOrigin;
			}
			if(unit.mouseClick && !uiCam.overlapGUI){	
				pressing = true;
			}
			if(unit.mouseClick && !uiCam.overlapGUI && pressing){//started pressing inside circle
				velocity = (mousePoint-parent.truePos).normalized;
				if(reticle != null){ 
					reticle.transform.position = new Vector3(-10000,0,0);
					reticle.GetComponent<abilityReticle>().parent = null;
				}
                FinishAiming();
				pressing = false;
			}else if(unit.mouseClick){
				pressing = false;
			}
		}else{
			if(reticle != null){ 
				reticle.transform.position = new Vector3(-10000,0,0);
			}
		}
	}
	public override void StartAbility(){
		backstab = parent.stealthed;
        parent.stealthed = false;
        if (useAutoTrack)
        {
            unit closestTarget = FindInAutoCircle(true, false, false, false);//auto track with lead
            if (closestTarget != null)
            {
                // Leads a moving target by its per-second velocity (position change over the frame
                // step) times the dash travel time: 100 away at chargeSpeed 400 takes .25 s, so a
                // target moving 40 units/s is led by 10 units. With no target found, velocity
                // keeps its previous value.
                Vector2 point = closestTarget.truePos + (closestTarget.truePos - closestTarget.prevPos) / unit.fdt() * ((closestTarget.truePos - parent.truePos).magnitude / chargeSpeed);
                velocity = (point - parent.truePos).normalized;
            }
        }
        else
        {
            velocity = (clickPos - parent.truePos).normalized;
        }
        soundPlayer.PlaySound(25);
		if(velocity.y > 0){
			parent.facingUp = true;
			parent.drawer.currentState = 1;
		}else{
			parent.facingUp = false;
			parent.drawer.currentState = 0;
		}
		if(velocity.x > 0){
			parent.facingLeft = false;
		}else{
			parent.facingLeft = true;
		}
		parent.drawer.SetDisplacement();
		parent.drawer.stopDisplacing = true;
		parent.drawer.animScale = 4f;
		if(GetParentMan().currentWeapon != null){
			SetSword();
		}
		
		// A unit already walking starts the dash at its walk speed instead of from zero.
		if(parent.moving){
			currentSpeed = parent.moveSpeed;
		}else{
			currentSpeed = 0;
		}
	}
	private void SetSword(){
		parent.drawer.wep.transform.localScale = Vector3.one;
		parent.drawer.dontSetWeapon = true;
		Sprite newSprite;
		// The dominant axis picks one of four charge sprites: 0 right, 2 left, 1 up, 3 down; an
		// exact diagonal falls to the vertical pair.
		if(Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)){
			if(velocity.x > 0){
				newSprite = abilityPrefabs.inst.chargeWeapons[0];
			}else{
				newSprite = abilityPrefabs.inst.chargeWeapons[2];
			}
		}else{
			if(velocity.y > 0){
				newSprite = abilityPrefabs.inst.chargeWeapons[1];
			}else{
				newSprite = abilityPrefabs.inst.chargeWeapons[3];
			}
		}
		parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = newSprite;
	}
	public override void ActUpdate(){
		if(hitYet){
			Finish();
			return;
		}
		timer -= unit.fdt();
		// Accelerates at 3500/s only while the dash timer runs, capped at chargeSpeed; from rest,
		// reaching 400 takes about .11 s.
		if(currentSpeed < chargeSpeed && timer > 0){
			currentSpeed += unit.fdt()*acceleration;	
		}
		if(currentSpeed > chargeSpeed){
			currentSpeed = chargeSpeed;
		}
		if(currentSpeed > chargeSpeed*0.65f){
			parent.drawer.animScale = 2;
		}else{
			parent.drawer.animScale = 1;
		}
        smokeTimer -= unit.fdt();
        if(smokeTimer < 0){
            GameObject pf = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.kickSmoke) as GameObject;
            pf.transform.position = tools.RoundVector(Random.insideUnitCircle*5f + parent.truePos,parent.truePos.y*.01f);
            smokeTimer = .05f;
        }
        stepTimer -= unit.fdt();
        if(stepTimer < 0){
            soundPlayer.PlaySound(16);
            stepTimer = .16f;
        }
        
        // The ray test runs before moving, so the unit stops at an obstacle or enemy instead of
        // stepping through it this frame.
        if(RayTest(parent.truePos + new Vector2(0,6))){
			Finish();
			return;
		}
		parent.truePos += velocity*currentSpeed*unit.fdt();
		// After the timer expires the dash brakes at the same rate and ends once speed reaches
		// zero.
		if(timer <= 0){
			currentSpeed -= unit.fdt()*acceleration;
			if(currentSpeed <= 0){
				Finish();
			}	
		}
	}
	private bool RayTest(Vector2 origin){
        if(noDamageTimer > 0){
            noDamageTimer -= unit.fdt();
            return false;
        }
        // The ray reaches this frame's travel plus 5 units ahead of the sword origin; the dodge
        // grace above also skips walls.
        RaycastHit2D[] hits = Physics2D.RaycastAll(parent.truePos + swordOrigin, velocity.normalized, currentSpeed*unit.fdt()+5, abilityPrefabs.inst.obstHitboxMask);
        if(hits.Length > 0){
			for(int i = 0; i < hits.Length; i++){
                unit hitCol = hits[i].collider.transform.parent.GetComponent<unit>();
                // Allies fall through the loop; the first enemy or non-unit collider ends the
                // test.
                if(hitCol != null && hitCol.team != parent.team){
                    unit.DamageReturn dr;
					if(backstab){
						dr = hitCol.Damage(damage*2,parent,new Vector2());
						hitCol.StealAllItems(parent);
					}else{
						dr = hitCol.Damage(1+damage/2,parent,new Vector2());
					}
					if(dr == unit.DamageReturn.damaged){
						abilityPrefabs.SpawnHitEffect(1,hitCol);//red slash  
                    }
					// Any result other than a dodge ends the dash with knockback both ways and a
					// 70 upward hop; a dodge starts a half-second grace and lets the dash
					// continue.
					if (dr != unit.DamageReturn.dodged){
    					hitYet = true;
    					hit = hitCol;
    					hitCol.AddKnockBackVelocity((hit.truePos-parent.truePos).normalized*20);
    					parent.AddKnockBackVelocity((parent.truePos-hit.truePos).normalized*40);
    					parent.AddKnockUpVelocity(70);
					}else{
                        noDamageTimer = .5f;
                        return false;
                    }
					return true;
				}else if(hitCol == null){
					hitYet = true;
					parent.AddKnockBackVelocity((-velocity).normalized*50);
					parent.AddKnockUpVelocity(70);
					return true;
				}
			}
		}
		return false;
	}
	public override void AIEvaluateChild(int queuePoint){
        Vector2 gp;
        unit closestTarget;
        gp = aiTools.TargetForAbility(parent, queuePoint, out closestTarget, 5, false);
		if(closestTarget == null){
			return;
		}
		// Re-queries at queuePoint + 1 + round(chargeSpeed * target move speed / (5 * distance));
		// chargeSpeed 400, move speed 50 and distance 100 give 20000 / 500 = 40, so queuePoint +
		// 41.
		gp = aiTools.TargetForAbility(parent, queuePoint+1+Mathf.RoundToInt((chargeSpeed*closestTarget.moveSpeed)/(5*(gp-parent.GetCurrentDragPoint()).magnitude)), out closestTarget, 5, false);
		// Commits only within 80% of the dash length and with a clear line from six units above
		// the drag point.
		if(gp != Vector2.zero && Vector2.Distance(parent.GetCurrentDragPoint(), gp) < chargeSpeed*fullTimer*.8f){
            Vector2 offset = new Vector2(8,8);
			RaycastHit2D raycheck = Physics2D.Linecast(parent.GetCurrentDragPoint() + new Vector2(0,6), gp,abilityPrefabs.inst.obstMask);
			if(raycheck.collider == null){
				parent.aimingPower = this;
				velocity = (gp - parent.GetCurrentDragPoint()).normalized;
				parent.spendingLeft = 0;
				FinishAiming();
			}}
	}
	/// <summary>
	/// Restores the animation scale, displacement and normal weapon sprite that StartAbility and
	/// SetSword replaced.
	/// </summary>
	private void Finish(){
		parent.drawer.animScale = 1;
		parent.FinishActAbility(false);
		parent.drawer.stopDisplacing = false;
		if(GetParentMan().currentWeapon != null){
			parent.drawer.wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(false,false,GetParentMan().currentWeapon.wepType);
		}
	}
}
