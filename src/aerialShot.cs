/*
 * Drives a volley bow ability. While the player aims, the bow sprite follows the mouse and a
 * reticle sits along that line, clipped at the first obstacle, and a confirming click stores the
 * direction. StartAbility seeds Unity's Random from battle, turn and save so the scatter can
 * repeat, points the bow at a nearby enemy and arms the wind-up timer. ActUpdate then counts the
 * timer down and calls Fire once per expiry until numLeft shots are spent. Fire locks the closest
 * enemy's position on its first shot and scatters each arcing arrowBouncer within 32 units of that
 * spot.
 */
using UnityEngine;

public class aerialShot : ability {
  /// <summary>
  /// Set by a click outside the GUI, and cleared once that click confirms the aim or lands on the
  /// GUI.
  /// </summary>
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
  /// Shots per use. Reset copies this into numLeft, and ActUpdate keeps firing until numLeft
  /// reaches zero.
  /// </summary>
  public int fullNum = 10;
  int numLeft = 4;
  int damage = 1;
  /// <summary>
  /// Offset from the unit's position where the reticle linecast starts, also used as the reticle's
  /// anchor offset.
  /// </summary>
  Vector2 origin = new Vector2(0,6);
  float shotTime = 0.15f;
  /// <summary>
  /// Vector2.zero means no spot is locked yet. StartAbility clears it and the first Fire that finds
  /// an enemy sets it.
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
    name = "Barrage";
    damage = 1;
    // Faster owners get a shorter wind-up: speed 30 gives 0.7 - 0.13 = 0.57 seconds.
    fullTimer = 0.7f - GetParentMan().speed*0.004333333f;
    description = "Felina fires a volley at a unit's rough location. Requires no vision.";

    ignoreColliders = true;
    ignoreForContinue = false;
    totalCooldown = 0;
  }


  public override void CancelAim() {
    SetReticle(0,0,0);
    if (reticle != null) {
      // Parking the reticle far off-screen and clearing its parent hides it without destroying it.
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
        // The reticle goes 2000 units along the mouse direction, unless something on justObstMask
        // is hit first, in which case it moves to the hit point.
        RaycastHit2D hit = Physics2D.Linecast(parent.truePos+origin,rpos,abilityPrefabs.inst.justObstMask);
        if (hit.collider != null) {
          rpos = hit.point;
        }

        reticle.transform.position = tools.RoundVector(rpos,-80);

        reticle.GetComponent<abilityReticle>().parent = parent;
        reticle.GetComponent<abilityReticle>().parentDisp = origin;
      }
      // A click outside the GUI sets pressing and also confirms in the same frame, while a click
      // over the GUI only clears pressing.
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

    // A z of +1 or -1 moves the bow to the other side of the body in depth, to match whether the
    // unit faces up.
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
    overrideCharDirection = true;
    mob.mobActing = true;
    // The first arrow waits out fullTimer from StartAbility, and after each shot timer becomes
    // shotTime. With fullNum 10, the other nine follow 0.15 s apart and the ability ends 0.15 s
    // after the last, about fullTimer + 1.5 s in all.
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

    unit closestEnemy = FindInAutoCircle(false,true,true,false);
    if (closestEnemy != null) {
      
      Vector2 rpos = closestEnemy.truePos;
      direction = (rpos-parent.truePos).normalized;
      
    }

    SetWeaponSprite(null); 
    sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction));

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
    // Adding numLeft gives each shot its own repeatable seed.
    Random.InitState(parent.battleID+manager.turnNumber+fgm.CurrentSave().saveName.Length+numLeft);
    
    
    

    unit closestEnemy = null;


    clickPos = Vector2.one;
    closestEnemy = aiTools.FindClosestEnemy(parent,5000,true,false,false);
    Vector2 rpos = targetSpot;
    // On the first shot the enemy's position becomes targetSpot, and later shots keep landing
    // around it even if that enemy moves.
    if (closestEnemy != null && targetSpot == Vector2.zero) {
      rpos = closestEnemy.truePos;
      targetSpot = rpos;
      rpos += Random.insideUnitCircle*32;
      direction = (rpos-parent.truePos).normalized;
    }
    // With no enemy found and nothing locked, the ability ends without spending a shot.
    if (closestEnemy==null && targetSpot==Vector2.zero) {
      sr.sprite = null;
      parent.FinishActAbility(false);
      ResetWeaponSprite();
      return;
    }

    // This also runs on the first shot because targetSpot was just set, so the scatter drawn above
    // is drawn again here.
    if (targetSpot != Vector2.zero) {
      rpos = targetSpot+Random.insideUnitCircle*32;
      direction = (rpos-parent.truePos).normalized;
    }

    camScript.inst.StartRumble(1f,0.1f,30);
    numLeft --;
    timer += fullTimer;

    sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction),true);

    

    GameObject ob;
    if (!explosive) {
      ob = Object.Instantiate(Resources.Load("aerialArrow") as GameObject);
      ob.GetComponent<arrowBouncer>().overrideSoundName = "sounds/hit04";
      // Random.Range(0, 5) < 3 picks hit05 for about three fifths of the arrows.
      if (Random.Range(0f,5)<3) {
        ob.GetComponent<arrowBouncer>().overrideSoundName = "sounds/hit05";
      }
    }
    else {
      ob = Object.Instantiate(Resources.Load("arrowBouncer") as GameObject);
    }

    arrowBouncer ar = ob.GetComponent<arrowBouncer>();

    
    ar.transform.position = parent.truePos;
    ar.truePos = parent.truePos;
    ar.initialH = parent.drawer.drawBodyHeight;
    ar.initialHV = arrowVelocity;
    // flightTime is the time to rise and fall back at vertical speed initialHV, and it is positive
    // when ar.gravity is negative.
    float flightTime = 2*ar.initialHV / (ar.gravity*-1);
    ar.initialVelocity = direction.normalized * (rpos-parent.truePos).magnitude * (1/flightTime);
    ar.lifetime = arrowTimer;
    ar.parent = parent;
    ar.damage = damage;
    ar.numBounces = 0;
    
    
    if (closestEnemy != null) {
      Random.InitState(System.DateTime.Now.Millisecond+1000*System.DateTime.Now.Second);

      Vector2 target1 = rpos;
      float dist = (target1-parent.truePos).magnitude;
      float grav = ar.gravity;
      float startheight = ar.initialH;
      float firstVelocity = ar.initialHV;
      // time1 solves grav·t² + firstVelocity·t + startheight = 0. With startheight 0 it equals
      // -firstVelocity/grav, which is half of flightTime, so inV matches the speed set above.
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
