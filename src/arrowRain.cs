/*
 * Drives a barrage that showers arrows around the archer. Aiming works as in the other bow
 * abilities, with the bow following the mouse and a reticle clipped at the first obstacle.
 * StartAbility turns the bow toward clickPos and arms the wind-up timer. ActUpdate fires five
 * arrows each time the timer expires until fullNum arrows are spent, then waits one more interval
 * and ends the ability. Fire picks a random direction and distance for each arrow, launches an
 * arcing arrowBouncer toward that point, and reseeds Random from the clock afterwards.
 */
using UnityEngine;

public class arrowRain : ability {
  bool pressing = false;
  SpriteRenderer sr;
  bool alreadyFired=false;

  public bool explosive=false;

  float arrowVelocity = 250f;
  float arrowTimer = 10f;
  public Vector2 direction = Vector2.one;
  float timer = 1.0f;
  float fullTimer = 0.4f;
  /// <summary>
  /// 80 arrows at five per volley gives 16 volleys.
  /// </summary>
  public int fullNum = 80;
  int numLeft = 4;
  int damage = 1;
  Vector2 origin = new Vector2(0,6);
  float shotTime = 0.08f;
  /// <summary>
  /// Outer radius of the landing ring. Fire keeps every arrow at least 22 units from the archer.
  /// </summary>
  float spread = 95;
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
    name = "???";
    damage = 1;
    // Speed-based wind-up: speed 30 gives 0.7 - 0.13 = 0.57 seconds.
    fullTimer = 0.7f - GetParentMan().speed*0.004333333f;
    description = "???";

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
      // A click outside the GUI both sets pressing and confirms in the same frame, while a click
      // over the GUI clears it.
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
    // Each expiry fires five arrows in one frame, so numLeft drops by five per volley and volleys
    // come shotTime (0.08 s) apart.
    if (numLeft>0) {
      timer -= unit.fdt();
      if (timer<0) {
        Fire();
        Fire();
        Fire();
        Fire();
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
    Debug.Log("aer1");
    Debug.Log("aer2");
    // The small offset keeps the difference from being exactly zero when clickPos equals the
    // unit's position.
    Vector2 rpos = clickPos + Vector2.one*0.01f;
    direction = (rpos-parent.truePos).normalized;

    SetWeaponSprite(null);
    sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction));
   
    timer = fullTimer;
    float sheight = -1;
    // The bow sits 6 units up when it hangs directly off the unit, and at -1 under drawBody.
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
    Debug.Log("firing");
    targetSpot = clickPos;
    Vector2 rpos = targetSpot;

    // This is a random unit direction. rpos then lies 22 plus up to spread-22 units along it, so
    // each arrow lands 22 to 95 units from the archer rather than at clickPos.
    Vector2 randomPosition = Random.insideUnitCircle.normalized;

    rpos = parent.truePos + randomPosition *22 + randomPosition * Random.Range(0, spread-22);
      
    direction = (rpos-parent.truePos).normalized;
    camScript.inst.StartRumble(1f,0.1f,30);
    numLeft --;
    timer += fullTimer;
    
    sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction),true);

    

    GameObject ob;
    if (!explosive) {
      ob = Object.Instantiate(Resources.Load("aerialArrow") as GameObject);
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
    

    
    // This seed drives the next Fire's direction and distance. Adding 60000 × numLeft keeps the
    // five arrows of one frame apart even when the clock reads the same.
    Random.InitState(System.DateTime.Now.Millisecond+1000*System.DateTime.Now.Second+60000*numLeft);

    Vector2 target1 = rpos;
    float dist = (target1-parent.truePos).magnitude;
    float grav = ar.gravity;
    float startheight = ar.initialH;
    float firstVelocity = ar.initialHV;
    // time1 solves grav·t² + firstVelocity·t + startheight = 0. With startheight 0 it is half of
    // flightTime, so inV matches the speed set above.
    float time1 = (-(Mathf.Sqrt(Mathf.Pow(firstVelocity,2) - 4*grav*startheight) + firstVelocity)/(2*grav));
    float inV = dist/(2*time1);
    ar.initialVelocity = direction.normalized * inV;

    soundPlayer.PlayFromResources("sounds/bowFire",1,1);
  }

  public override void AIEvaluateChild(int queuePoint) {
    unit closestEnemy = aiTools.FindClosestEnemy(parent,500,false,false);
    if (closestEnemy == null) {
      return;
    }
    // With arrowVelocity 250 and arrowTimer 10, the limit is 2500 units.
    if (closestEnemy != null && Vector2.Distance(parent.GetCurrentDragPoint(),closestEnemy.GetHome()) < arrowVelocity*arrowTimer) {
      parent.aimingPower = this;
      direction = (closestEnemy.GetHome() - parent.GetCurrentDragPoint()).normalized;
      FinishAiming();
    }
  }
}
