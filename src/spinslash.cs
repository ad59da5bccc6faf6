/*
 * Implements a melee spin that damages every enemy around the caster once. Reset prepares a hidden
 * reticle sprite, AimUpdate shows a rotating circular reticle of the hit radius until a click
 * commits, and StartAbility spawns a spin animation object under the unit. ActUpdate then drives
 * the spin from a short timer, performs the single area hit inside a time window, and ends the
 * ability once the animation object is gone.
 */
using UnityEngine;
public class spinslash : ability {
	private SpriteRenderer sr;
	private bool alreadyFired;
	private float radius = 38;
	private float timer = .4f;
	private float knockBackV = 50;
	private float knockUpV = 30;
	/// <summary>
	/// Spin clock, restarted to .3 by StartAbility; ActUpdate uses the band from below .29 down to
	/// .15 as the hit window.
	/// </summary>
	private float tttimer = .3f;
	private GameObject spinner;
	/// <summary>
	/// Facing before the spin, restored at the end because ActUpdate flips facingUp every frame.
	/// </summary>
	private bool prevFacing;
	public spinslash(){
		name = "Spin Slash";
		description = "Unit spins sword in an arc, hitting all nearby units.";
	}
	public override void SetStats(man m){
		numHits = -1;
		canUseAuto = false;
		canUseAdjusted = false;
		totalCooldown = 3;
		damage = m.strength;
		expendsMove = false;
		canUseAbilityAfterward = true;
		noMoveAfterCast = false;
	}
	public override void Reset(){
		alreadyFired = false;
		if(sr == null){
			sr = ((GameObject)GameObject.Instantiate(abilityPrefabs.inst.spinReticle)).GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0,8,0);
			sr.GetComponent<Renderer>().enabled = false;
		}
		if(parent.drawer.drawBody != null){
			sr.transform.parent = parent.drawer.drawBody;
		}else{
			sr.transform.parent = parent.transform;
		}
	}
	public override void CancelAim(){
		sr.GetComponent<Renderer>().enabled = false;
	}
	public override void AimUpdate(){
		SetReticle(1,radius,0);
		reticle.transform.position = parent.transform.position;
        reticle.GetComponent<radialReticle>().degreesPerSecond = -45;
        sr.GetComponent<Renderer>().enabled = false;
		if(unit.mouseClick && !uiCam.overlapGUI){
            FinishAiming();
            sr.GetComponent<Renderer>().enabled = false;
        }
	}
	public override void StartAbility(){
		SetWeaponSprite(null); 
		spinner = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("SpinSlashAnim"));
		spinner.transform.parent = parent.transform;
		spinner.transform.localPosition = new Vector3(0,6,-0.1f);
        TrailRenderer tr = spinner.transform.Find("Trail").GetComponent<TrailRenderer>();
        // The trail sits half the radius out (19 units) and is as wide as the radius, tapering to
        // nothing, so its sweep spans the hit circle.
        tr.transform.localPosition = new Vector3(radius/2,0,0);
        tr.startWidth = radius;
        tr.endWidth = 0;
		tttimer = .3f;
		soundPlayer.PlaySound(17);
        soundPlayer.PlayFromResources("sounds/greyknightspin",1,1);
        prevFacing = parent.facingUp;
    }
	public override void ActUpdate(){
		tttimer -= unit.fdt();
		// The ability ends only when the spinner reads as null, which for a Unity object includes
		// having been destroyed; the timer alone never ends it.
		if(spinner == null){
			parent.FinishActAbility(false);
            ResetWeaponSprite();
            parent.facingUp = prevFacing;
            return;
		}
		
		// Inside the window the animation is drawn in front (z +0.1) and the unit faces up;
		// alreadyFired limits the area hit to one pass per cast.
		if(tttimer<.29f && tttimer>=.15f){
			spinner.transform.localPosition = new Vector3(0,6,.1f);
			parent.facingUp = true;
			
			if(!alreadyFired){
				alreadyFired = true;
				Collider2D[] units = Physics2D.OverlapCircleAll(spinner.transform.position,radius,abilityPrefabs.inst.justHitBoxMask);
				bool soundShot = false;
				for(int i = 0; i < units.Length; i++){
                    // The unit is read from the collider's parent object; allies and colliders
                    // without a unit are skipped.
                    unit u = units[i].transform.parent.GetComponent<unit>();
					if(u != null && u.team != parent.team){
                        u.Damage(damage,parent,new Vector2());
						// Knockback points from the caster to each enemy at 50, plus a 30 upward
						// kick; the hit sound plays once however many are struck.
						u.AddKnockBackVelocity((u.truePos-parent.truePos).normalized*knockBackV);
						u.AddKnockUpVelocity(knockUpV);
						if(!soundShot){
							soundShot = true;
							soundPlayer.PlaySound(1);
						}
					}
				}
			}
		}else{
			parent.facingUp = false;
			spinner.transform.localPosition = new Vector3(0,6,-.1f);
		}
	}
	public override void AIEvaluateChild(int queuePoint){
		unit closestTarget = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        	// Commits only when the nearest enemy within 500 has its home inside 90% of the
        	// radius, 34.2 units, from the current drag point.
        	if(closestTarget != null && Vector2.Distance(parent.GetCurrentDragPoint(), closestTarget.GetHome()) < radius*.9f){
			parent.aimingPower =this;
			FinishAiming();
		}
	}
}
