/*
 * Implements a long-range aimed shot for a unit. Reset prepares a reusable bow sprite renderer
 * attached to the unit's body, and AimUpdate lets the player point a reticle and click to commit.
 * AIEvaluateChild does the same for computer-controlled units. StartAbility then aims at the
 * unit's aggro target, ending early if there is none or it is in shroud. ActUpdate waits
 * fullTimer, calls Fire to spawn an arrow given that target, then waits half a second more before
 * ending the ability. The direction, timer, tracking and alreadyFired fields carry state between
 * these calls.
 */
using UnityEngine;
public class snipe : ability {
	private bool pressing;
	private SpriteRenderer sr;
	private bool alreadyFired;
	/// <summary>
	/// Target captured by StartAbility from the aggro target; Fire re-aims at its position at fire
	/// time and drops it if it has died.
	/// </summary>
	private unit tracking;
	public bool overrideDirection;
	private float ca;
	/// <summary>
	/// Arrow speed; AIEvaluateChild multiplies it by arrowTimer, so 100 * 5 gives a 500-unit
	/// engagement radius.
	/// </summary>
	private float arrowVelocity = 100;
	private float arrowTimer = 5;
	
    public Vector2 direction = Vector2.one;
    /// <summary>
    /// Counts down in ActUpdate twice: first from fullTimer to the shot, then a second phase to the
    /// end of the ability.
    /// </summary>
    private float timer = 1;
    private float fullTimer = 1;
    private int damage = 10;
    /// <summary>
    /// Offset six units up from the unit's position, where the reticle ray starts and the arrow
    /// spawns.
    /// </summary>
    private Vector2 origin = new Vector2(0,6);
    private Color c = new Color(1f,.7f,.35f,0);
	public snipe(){
        code = 5;
		totalCooldown = 0;
		autoRadius = 50000;
		name = "Execution";
		description = "Keep your head low. Felina assassinates a target not concealed in brush.";
	}
	public override void Reset(){
		firesOver = true;
		alreadyFired = false;
		// The renderer is created only once and reused across casts; damage is reread from the
		// owner's current strength on every reset, so stat changes apply to the next shot.
		if(sr == null){
			sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0,8,0); 
		}
		if(parent.drawer.drawBody != null){
			sr.transform.parent = parent.drawer.drawBody;
		}else{
			sr.transform.parent = parent.transform;
		}
		sr.sprite = null;
		code = 5;
		totalCooldown = 0;
		autoRadius = 50000;
		name = "Execution";
		description = "Keep your head low. Felina assassinates a target not concealed in brush.";
        damage = GetParentMan().strength;
	}
	public override void CancelAim(){
		SetReticle(0,0,0);
		if(reticle != null){ 
			reticle.transform.position = new Vector3(-10000,0,0);
			reticle.GetComponent<abilityReticle>().parent = null;
		}
	}
	public override void SetStats(man m){
		// Range grows 64 per point of the owner's range stat over a 12800 base; a range stat of 2
		// gives 12800 + 128 = 12928.
		range = 200*64+m.range*64;
	}
	public override void AimUpdate(){
		SetWeaponSprite(null); 
		Vector2 mousePoint = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mousePoint-parent.truePos),false);//GetBow
        SetReticle(0,0,0);
		// A cursor exactly on the unit gives no direction to normalise, so the reticle is just
		// parked off-screen.
		if(Vector2.Distance(mousePoint,parent.truePos)>0){
			float realRange = range;
			if(reticle != null){
				// The reticle is pushed to full range along the cursor direction, then pulled back
				// to the first obstacle hit by a line from the muzzle offset.
				Vector2 gp = parent.truePos + (mousePoint - parent.truePos).normalized*realRange;
                RaycastHit2D rch = Physics2D.Linecast(parent.truePos + origin, gp, abilityPrefabs.inst.justObstMask);
                if(rch.collider != null){
                    gp = rch.point;
                }
                reticle.transform.position = tools.RoundVector(gp,-80);
				reticle.GetComponent<abilityReticle>().parent = parent;
                reticle.GetComponent<abilityReticle>().parentDisp = origin;
			}
			// Both tests read the same click flag, so a click outside the GUI sets pressing and
			// commits in the same frame; a click over the GUI clears pressing instead.
			if(unit.mouseClick && !uiCam.overlapGUI){	
				pressing = true;
			}
			if(unit.mouseClick && !uiCam.overlapGUI && pressing){//started pressing inside circle
				direction = (mousePoint-parent.truePos).normalized;
				if(reticle != null){ 
					reticle.transform.position = new Vector3(-10000,0,0);
					reticle.GetComponent<abilityReticle>().parent = null;
				}
                ResetWeaponSprite();
                FinishAiming();
                sr.sprite = null;
				pressing = false;
			}else if(unit.mouseClick){
				pressing = false;
			}
		}else{
			if(reticle != null){ 
				reticle.transform.position = new Vector3(-10000,0,0);
			}
		}
		// Facing follows whether the cursor is above the unit; the bow's local z of +1 or -1
		// changes its depth relative to the body.
		if(mousePoint.y > parent.truePos.y){
            sr.transform.localPosition = new Vector3(0,-1,1);
			parent.facingUp = true;
		}else{
            sr.transform.localPosition = new Vector3(0,-1,-1);
			parent.facingUp = false;
		}
	}
	public override void ActUpdate(){
		tools.SetAlpha(sr,1);
        if(!alreadyFired){
			timer -= unit.fdt();
			// When the aim delay runs out the shot fires; the .5 set here replaces the .7 that
			// Fire assigns, so the ability ends half a second after the shot.
			if(timer<0){
				Fire();
				alreadyFired = true;
				timer = .5f;
			}
		}else{
			timer -= unit.fdt();
			if(timer<0){
				sr.sprite = null;
				parent.FinishActAbility(false);
                ResetWeaponSprite();
				return;
			}
		}
	}
	public override void StartAbility(){
		// Casting clears stealth before any check, so even an aborted cast reveals the unit.
		parent.stealthed = false;
		GameObject reticl = (GameObject)GameObject.Instantiate(Resources.Load("felinaAim")) as GameObject;
		reticl.transform.position = parent.transform.position + new Vector3(0,10,-15); 
		
		unit closestTarget = parent.aggroTarget;
		if(closestTarget != null){
			if(closestTarget.InShroud()){
                parent.FinishActAbility(false);
                return;
            }
            tracking = closestTarget;
            if(closestTarget != null){
                Vector2 targetPos;
                if(closestTarget.queuePoints>2 && closestTarget.currentPoint < closestTarget.queuePoints){
                    targetPos = closestTarget.truePos;
                }else{
                    targetPos = closestTarget.truePos;
                }
                direction = (targetPos - parent.truePos).normalized;
            }else{
                parent.FinishActAbility(false);
                return;
            }
		}else{
            direction = (clickPos - parent.truePos).normalized;
            parent.FinishActAbility(false);
            return;
        }
        Debug.Log(closestTarget);
        parent.moving = false;
        SetWeaponSprite(null);
        sr.sprite = Resources.Load<Sprite>("felinabow");
        sr.transform.right = direction;
		
        timer = fullTimer;
        float hei = -1;
        // The bow sits 6 up when its parent object carries a unit component, the fallback parent
        // chosen in Reset, and 1 down otherwise.
        if(sr.transform.parent.GetComponent<unit>() != null){
            hei = 6;
        }
		if(direction.y > 0){
            sr.transform.localPosition = new Vector3(0,hei,1);
			parent.facingUp = true;
		}else{
            sr.transform.localPosition = new Vector3(0,hei,-1);
			parent.facingUp = false;
		}
	}
	/// <summary>
	/// Fires nothing if the tracked target is gone or dead; the ability still ends through
	/// ActUpdate's second phase. Otherwise it aims at the target's current position, so a target
	/// that moved during the delay is still faced.
	/// </summary>
	private void Fire(){//place arrow spawn
		alreadyFired = true;
		timer = .7f;
		if(tracking != null && tracking.Dead()){
			tracking = null;
		}
        if(tracking == null){
            return;
        }
        if(tracking != null){
            direction = tracking.truePos-parent.truePos;
        }
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction),true);//arrow


		GameObject pf = (GameObject)GameObject.Instantiate(Resources.Load("snipeArrow")) as GameObject;
        // Every arrow field, including the tracked target and team, is set before OverrideStart;
        // rangeOut is set after it and reuses the ability range.
        pf.GetComponent<arrow>().unblockable = true;
        pf.name = "SNIPEARROW";
		direction = direction.normalized;
		pf.GetComponent<arrow>().velocity = direction*arrowVelocity;
        pf.GetComponent<arrow>().truePos = parent.truePos + origin;
        pf.transform.position = parent.truePos + origin;
		pf.GetComponent<arrow>().team = parent.team;
		pf.GetComponent<arrow>().damage = damage;
		pf.GetComponent<arrow>().parent = parent;
		pf.GetComponent<arrow>().tracking = tracking;
		pf.GetComponent<arrow>().burnWoolbrush = true;
        GameObject trail = (GameObject)GameObject.Instantiate(Resources.Load("snipeTrail")) as GameObject;
        trail.transform.parent = pf.transform;
        trail.transform.localPosition = Vector3.zero;
        soundPlayer.PlayFromResources("sounds/felinaFire",1,1);
        pf.GetComponent<arrow>().OverrideStart();
        pf.GetComponent<arrow>().rangeOut = range;
	}
	public override void AIEvaluateChild(int queuePoint){
		// A target is taken only if it lies within that 500-unit distance of the current drag
		// point and no obstacle crosses the straight line to it.
		unit closestTarget = aiTools.FindClosestEnemy(parent, arrowVelocity*arrowTimer, false, false, false);
		if(closestTarget == null){return;}
		if(closestTarget != null && Vector2.Distance(parent.GetCurrentDragPoint(), closestTarget.GetHome()) < arrowVelocity*arrowTimer){
			RaycastHit2D raycheck = Physics2D.Linecast(parent.GetCurrentDragPoint(), closestTarget.GetHome(),abilityPrefabs.inst.justObstMask);
			if(raycheck.collider == null){
				parent.aimingPower = this;
				direction = (closestTarget.GetHome() - parent.GetCurrentDragPoint()).normalized;
				parent.spendingLeft = 0;
				FinishAiming();
			}
		}
	}
}
