/*
 * Drives a single flaming-arrow shot. Aiming moves the bow and a reticle with the mouse, clipped
 * at the first obstacle, and a click outside the GUI confirms the direction. StartAbility seeds
 * Random from battle, turn and save, turns toward the unit's aggroTarget when there is one, shows
 * an upright bow and arms the wind-up timer. ActUpdate fires when the timer expires, then waits
 * shotTime before ending the ability. Fire locks the closest enemy's position as targetSpot,
 * scatters the landing point within 32 units of it and launches an arcing flaming arrowBouncer.
 */
using UnityEngine;

public class burningShot : ability {
  bool pressing = false;
  SpriteRenderer sr;
  bool alreadyFired=false;

  public bool explosive=false;

  float arrowVelocity = 400f;
  float arrowTimer = 10f;
  public Vector2 direction = Vector2.one;
  float timer = 1.0f;
  float fullTimer = 0.4f;
  /// <summary>
  /// With one shot per use, the ability ends shotTime (0.15 s) after the arrow leaves.
  /// </summary>
  public int fullNum = 1;
  int numLeft = 4;
  int damage = 1;
  Vector2 origin = new Vector2(0,6);
  float shotTime = 0.15f;
  /// <summary>
  /// Vector2.zero means no spot is locked, and StartAbility clears it before each use.
  /// </summary>
  Vector2 targetSpot = Vector2.zero;

  public override void Reset() {
    alreadyFired = false;
    if (sr==null) {
      sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
      sr.transform.position = parent.transform.position+new Vector3(0,8,0);
      
    }
    if (parent.drawer.drawBody != null) {
      sr.transform.parent = parent.drawer.drawBody;
    }
    else{
      sr.transform.parent = parent.transform;
    }
    sr.sprite = null;
    code = 5;
    autoRadius = 5000;
    numLeft = fullNum;
    name = "Burning Shot";
    damage = 1;
    // Speed 30 gives a wind-up of 0.7 - 0.13 = 0.57 seconds.
    fullTimer = 0.7f - GetParentMan().speed*0.004333333f;
    description = "Felina fires a flaming arrow at a unit's rough location. Requires no vision.";

    ignoreColliders = true;
    ignoreForContinue = false;
    totalCooldown = 0;
  }


  public override void CancelAim() {
    SetReticle(0,0,0);
    if (reticle != null) {
      reticle.transform.position = new Vector3(-10000,0,0);
      reticle.GetComponent<abilityReticle>().parent = null;
    }
  }

  public override void AimUpdate() {
    SetWeaponSprite(null);
    Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
    
    sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mousePos-parent.truePos));
    
    SetReticle(0,0,0);
    if (Vector2.Distance(mousePos,parent.truePos)>0) {
      float range = 2000f;

      if (reticle != null) {
        //fit to collisions
        Vector2 rpos = parent.truePos + (mousePos-parent.truePos).normalized * range;
        // The reticle goes 2000 units along the mouse direction, or to the first hit on
        // justObstMask.
        RaycastHit2D hit = Physics2D.Linecast(parent.truePos+origin,rpos,abilityPrefabs.inst.justObstMask);
        if (hit.collider != null) {
          rpos = hit.point;
        }

        reticle.transform.position = tools.RoundVector(rpos,-80);

        reticle.GetComponent<abilityReticle>().parent = parent;
        reticle.GetComponent<abilityReticle>().parentDisp = origin;
      }
      // A click outside the GUI sets pressing and confirms in the same frame, while a click over
      // the GUI clears it.
      if (unit.mouseClick && !uiCam.overlapGUI) {
        pressing = true;
      }
      if (unit.mouseClick && !uiCam.overlapGUI && pressing) {
        direction = (mousePos-parent.truePos).normalized;
        
        if (reticle != null) {
          reticle.transform.position = new Vector3(-10000,0,0);
          reticle.GetComponent<abilityReticle>().parent = null;
        }
        ResetWeaponSprite();
        FinishAiming();
        sr.sprite = null;
        soundPlayer.PlayFromResources("confirm",1,1);
        pressing = false;
      }
      else if (unit.mouseClick) {
        pressing = false;
      }
    }
    else if (reticle != null) {
      reticle.transform.position = new Vector3(-10000,0,0);
    }

    // A z of +1 or -1 moves the bow to the other side of the body in depth, to match the facing.
    if (mousePos.y>parent.truePos.y) {
      sr.transform.localPosition = new Vector3(0f,-1,1);
      parent.facingUp = true;
    }
    else {
      sr.transform.localPosition = new Vector3(0f,-1,-1);
      parent.facingUp = false;
    }
  }

  public override void ActUpdate() {
    // Forces the bow sprite fully opaque on every frame of the action.
    tools.SetAlpha(sr,1f);
    overrideCharDirection = true;
    mob.mobActing = true;
    if (numLeft>0) {
      timer -= unit.fdt();
      if (timer<0) {
        Fire();
        alreadyFired = true;
        timer = shotTime;
      }
    }
    else {
      timer -= unit.fdt();
      if (timer<0) {
        sr.sprite = null;
        parent.FinishActAbility(false);
        ResetWeaponSprite();
      }
    }
  }

  public override void StartAbility() {
    // Seeding from battle, turn and save name length makes the scatter repeat for the same turn
    // and save.
    Random.InitState(parent.battleID+manager.turnNumber+fgm.CurrentSave().saveName.Length);
    targetSpot = Vector2.zero;
    clickPos = Vector2.one;
    
    // The facing comes from aggroTarget, and with none the previously stored direction is kept.
    unit closestEnemy = parent.aggroTarget;
    if (closestEnemy != null) {
      Vector2 target = closestEnemy.truePos;
      direction = (target-parent.truePos).normalized;
    }

    SetWeaponSprite(null); 
    sr.sprite = Resources.Load<Sprite>("felinabow");
    // Points the sprite's right axis up so the loaded bow is drawn upright.
    sr.transform.right = Vector2.up;
    timer = fullTimer;
    float sheight = -1;
    // The bow sits 6 units up when it hangs directly off the unit (no drawBody), and at -1
    // otherwise.
    if (sr.transform.parent.GetComponent<unit>() != null) {
      sheight = 6;
    }
    if (direction.y>0) {
      sr.transform.localPosition = new Vector3(0f,sheight,1);
      parent.facingUp = true;
    }
    else {
      sr.transform.localPosition = new Vector3(0f,sheight,-1);
      parent.facingUp = false;
    }
  }

  void Fire() {
    // Adding numLeft varies the seed by how many shots remain.
    Random.InitState(parent.battleID+manager.turnNumber+fgm.CurrentSave().saveName.Length+numLeft);
    
    

    unit closestEnemy = null;


    clickPos = Vector2.one;
    closestEnemy = aiTools.FindClosestEnemy(parent,5000,true,false,false);
    Vector2 rpos = targetSpot;
    // The first shot stores the enemy's position in targetSpot, and the scatter is drawn around
    // it.
    if (closestEnemy != null && targetSpot == Vector2.zero) {
      rpos = closestEnemy.truePos;
      targetSpot = rpos;
      rpos += Random.insideUnitCircle*32;
      direction = (rpos-parent.truePos).normalized;
    }
    // With no enemy found and nothing locked, the ability ends without spending the shot.
    if (closestEnemy==null && targetSpot==Vector2.zero) {
      sr.sprite = null;
      parent.FinishActAbility(false);
      ResetWeaponSprite();
      return;
    }

    // This also runs right after a lock, so the scatter drawn above is drawn again here.
    if (targetSpot != Vector2.zero) {
      rpos = targetSpot+Random.insideUnitCircle*32;
      direction = (rpos-parent.truePos).normalized;
    }

    camScript.inst.StartRumble(1f,0.1f,30);
    numLeft --;
    timer += fullTimer;

    

    GameObject ob;
    if (!explosive) {
      ob = Object.Instantiate(Resources.Load("aerialFlamingArrow") as GameObject);
      ob.GetComponent<arrowBouncer>().overrideSoundName = "sounds/hit04";
      // Picks hit05 for about three fifths of the arrows and hit04 otherwise.
      if (Random.Range(0f,5)<3) {
        ob.GetComponent<arrowBouncer>().overrideSoundName = "sounds/hit05";
      }
    }
    else {
      ob = Object.Instantiate(Resources.Load("arrowBouncer") as GameObject);
    }

    arrowBouncer ar = ob.GetComponent<arrowBouncer>();

    // Empties the trail so it starts with no points before the arrow is placed.
    ob.GetComponentInChildren<TrailRenderer>().Clear();
    
    ar.transform.position = parent.truePos;
    ar.truePos = parent.truePos;
    ar.initialH = parent.drawer.drawBodyHeight;
    ar.initialHV = arrowVelocity;
    // flightTime is the time to rise and fall back at vertical speed initialHV, and it is positive
    // when ar.gravity is negative.
    float flightTime = 2*ar.initialHV / (ar.gravity*-1);
    // This line reads closestEnemy.truePos, or the locked spot when no enemy was found, since only the
    // null-enemy-and-no-spot case returns above.
    ar.initialVelocity = direction.normalized * ((closestEnemy != null ? closestEnemy.truePos : targetSpot)-parent.truePos).magnitude * (1/flightTime);
    ar.lifetime = arrowTimer;
    ar.parent = parent;
    ar.damage = damage;
    ar.numBounces = 0;
    
    
    // When an enemy was found, the speed is recomputed from the scattered point rpos and replaces
    // the value set above.
    if (closestEnemy != null) {
      Random.InitState(System.DateTime.Now.Millisecond+1000*System.DateTime.Now.Second);

      Vector2 target1 = rpos;
      float dist = (target1-parent.truePos).magnitude;
      float grav = ar.gravity;
      float startheight = ar.initialH;
      float firstVelocity = ar.initialHV;
      // time1 solves grav·t² + firstVelocity·t + startheight = 0. With startheight 0 it is half of
      // flightTime, so inV equals dist/flightTime.
      float time1 = (-(Mathf.Sqrt(Mathf.Pow(firstVelocity,2) - 4*grav*startheight) + firstVelocity)/(2*grav));
      float inV = dist/(2*time1);
      ar.initialVelocity = direction.normalized * inV;
    }

    soundPlayer.PlayFromResources("sounds/bowFire",1,1);

  }

  public override void AIEvaluateChild(int queuePoint) {
    unit closestEnemy = aiTools.FindClosestEnemy(parent,500,false,false);
    if (closestEnemy == null) {
      return;
    }
    // With arrowVelocity 400 and arrowTimer 10, the enemy's home must lie within 4000 units of the
    // drag point.
    if (closestEnemy != null && Vector2.Distance(parent.GetCurrentDragPoint(),closestEnemy.GetHome()) < arrowVelocity*arrowTimer) {
      parent.aimingPower = this;
      direction = (closestEnemy.GetHome() - parent.GetCurrentDragPoint()).normalized;
      FinishAiming();
    }
  }
}
