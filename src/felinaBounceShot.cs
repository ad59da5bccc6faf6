/*
 * Fires four bouncing arrows in a row from a bow sprite held by the unit. AimUpdate points the bow
 * and a reticle at the mouse until a click calls FinishAiming. StartAbility fixes the aim and a
 * start delay of fullTimer. ActUpdate fires whenever timer runs out, then waits out the last
 * interval before finishing. Fire re-aims every shot, and when auto-track finds a target it sets
 * the arrow's ground speed from a flight-time calculation.
 */
using UnityEngine;

public class felinaBounceShot : ability {

	private bool pressing;
	private SpriteRenderer sr;
	bool alreadyFired = false;
    private float arrowVelocity = 400f;
    private float arrowTimer = 10f;
	public Vector2 direction = Vector2.one;
	float timer = 1f;
	public felinaBounceShot() : base()
	{

	}

	float fullTimer = 0.4f;
	int numLeft = 4;
	int damage = 5;
	Vector2 origin = new Vector2 (0, 6);

	float shotTime = 0.5f;

	public override void Reset ()
	{
        alreadyFired = false;

        if (sr == null) {
			sr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0,8,0);
		}
		if (parent.drawer.drawBody != null) {
			sr.transform.parent = parent.drawer.drawBody;
		} else {
			sr.transform.parent = parent.transform;
		}
		shotTime = 0.3f;
		sr.sprite = null;
		code = 5;
		autoRadius = 64;
        numLeft = 4;

		name = "???";
        damage = 1;
		// Faster units wait less before the first shot: speed 0 gives 0.7 s, while speed 60 gives
		// 0.7 − 0.26 = 0.44 s.
		fullTimer = 0.7f - GetParentMan().speed * 0.004333333f;
		description = "???";
        ignoreColliders = true;
		ignoreForContinue = false;
	}
	
	public override void CancelAim()
	{
		SetReticle(0,0,0);
		if (reticle != null) {
			reticle.transform.position = new Vector3 (-10000, 0, 0);
			reticle.GetComponent<abilityReticle> ().parent = null;
		}
	}

	public override void AimUpdate ()
	{
		SetWeaponSprite(null);
		Vector2 mPos = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
		if (parent.drawer.wep) {
		}
		// Unlike the aerial shot, the bow here turns to the mouse angle while aiming.
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mPos - parent.truePos),false);
		SetReticle(0, 0, 0);
		if (Vector2.Distance (mPos, parent.truePos) > 0) {
			float range = 2000;
			if (reticle != null) {
				Vector2 reticlePos = parent.truePos + ( mPos - parent.truePos ).normalized * range;
				RaycastHit2D rc = Physics2D.Linecast (parent.truePos + origin, reticlePos, abilityPrefabs.inst.justObstMask);
				if (rc.collider != null) {
					reticlePos = rc.point;
				}
				reticle.transform.position = tools.RoundVector (reticlePos, -80);
				reticle.GetComponent<abilityReticle> ().parent = parent;
				reticle.GetComponent<abilityReticle> ().parentDisp = origin;

			}
			// As in the aerial shot, a click that is not over the GUI sets pressing and finishes
			// aiming in the same frame.
			if (unit.mouseClick && !uiCam.overlapGUI) {
				pressing = true;
			}
			if (unit.mouseClick && !uiCam.overlapGUI && pressing) {
				direction = (mPos - parent.truePos).normalized;
				if (reticle != null) {
					reticle.transform.position = new Vector3 (-10000, 0, 0);
					reticle.GetComponent<abilityReticle> ().parent = null;
				}
				ResetWeaponSprite();
				FinishAiming ();
				sr.sprite = null;
				soundPlayer.PlayFromResources("confirm",1,1f);
				pressing = false;
			} else if (unit.mouseClick) {
				pressing = false;
			}
		} else {
			if (reticle != null) {
				reticle.transform.position = new Vector3 (-10000, 0, 0);
			}
		}
		if (mPos.y > parent.truePos.y) {
			sr.transform.localPosition = new Vector3(0f, -1f, 1f);
			parent.facingUp = true;	
		} else {
			sr.transform.localPosition = new Vector3(0f, -1f, -1f);
			parent.facingUp = false;	
		}
	}

	public override void ActUpdate()
	{
		overrideCharDirection = true;
		mob.mobActing = true;
		if (numLeft > 0) {

                timer -= unit.fdt();

            if (timer < 0) {

                Fire ();

                alreadyFired = true;

				// This overrides the fullTimer that Fire just added, so after the first shot
				// arrows leave every shotTime, which Reset sets to 0.3 s.
				timer = shotTime;


			}
		} else {
			// After the fourth shot, the last 0.3 s runs out before the ability finishes.
			timer -= unit.fdt();

			if (timer < 0) {
                        sr.sprite = null;
						parent.FinishActAbility (false);
				ResetWeaponSprite();

			}
		}

	}

	public override void StartAbility()
	{
        Debug.Log("starting");

        if (useAutoTrack)
        {
            unit autoEn = FindInAutoCircle(true, false, false, false);

            if (autoEn != null)
            {
                // Leads the target by its last-frame velocity times the flight time plus the start
                // delay.
                Vector2 enemyGonePos = autoEn.truePos + (autoEn.truePos - autoEn.prevPos) / unit.fdt() * ((autoEn.truePos - parent.truePos).magnitude / arrowVelocity + fullTimer);
                direction = (enemyGonePos - parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }


        SetWeaponSprite(null);
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction),false);
		timer = fullTimer;
		if (direction.y > 0) {

            float h = -1f;

            if (sr.transform.parent.GetComponent<unit>() != null)
            {
                h = 6;
            }
            sr.transform.localPosition = new Vector3(0f, h, 1f);
			parent.facingUp = true;	
		} else {

            float h = -1f;
            if (sr.transform.parent.GetComponent<unit>() != null)
            {
                h = 6;
            }
            sr.transform.localPosition = new Vector3(0f, h, -1f);
			parent.facingUp = false;	
		}
	}

	private void Fire()
	{

        unit autoEn = null;
        // Each shot re-aims at the auto target's current position, with no lead, or else at the
        // click point.
        if (useAutoTrack)
        {
            autoEn = FindInAutoCircle(true, false, false, false);

            if (autoEn != null)
            {
                Vector2 enemyGonePos = autoEn.truePos;
                direction = (enemyGonePos - parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }

		camScript.inst.StartRumble (1f, 0.1f, 30);

			timer += fullTimer;
				numLeft--;
		sr.sprite = abilityPrefabs.inst.GetBow (tools.TrueAngle (direction), true);
		GameObject arrow = Object.Instantiate (Resources.Load ("arrowBouncer")) as GameObject;
		arrowBouncer ar = arrow.GetComponent<arrowBouncer> ();
		ar.transform.position = parent.truePos;
		ar.truePos = parent.truePos;
        ar.initialH = parent.drawer.drawBodyHeight;
		// Default ground speed is 400 and upward speed is 400 / 3 ≈ 133; the ground speed is
		// replaced below when there is an auto target.
		ar.initialVelocity = direction.normalized * arrowVelocity;
        ar.initialHV = arrowVelocity / 3;
        ar.lifetime = 10;
		ar.parent = parent;
		ar.damage = damage;

        if (autoEn != null)
        {      

            // Seeding from the current clock makes the 34-unit scatter around the target differ
            // between shots.
            Random.InitState(System.DateTime.Now.Millisecond + 1000 * System.DateTime.Now.Second);
            Vector2 enemyGonePos = autoEn.truePos + Random.insideUnitCircle * 34;
            float dist = (enemyGonePos - (Vector2)parent.truePos).magnitude;
            float gravity = ar.gravity;
            float height = ar.initialH;
            float speed = ar.initialHV;

            // airTime is the larger root of gravity·t² + speed·t + height = 0, which is positive
            // only when gravity is negative. With gravity −200, height 10 and speed 133, the root
            // term is √(17778 + 8000) ≈ 160.6 and airTime ≈ 0.73 s.
            float discrim = Mathf.Sqrt(Mathf.Pow(speed, 2) - 4 * gravity * height);

            float airTime = -(discrim + speed) / (2 * gravity);

            // Sets the ground speed so that dist is covered in two air times, so 300 units over
            // 0.73 s gives 300 / 1.47 ≈ 204.
            float mag = dist / (2f * airTime);

            ar.initialVelocity = direction.normalized * mag;

        }

            soundPlayer.PlaySound(22);

		soundPlayer.PlaySound(23);
	}


    public override void AIEvaluateChild(int queuePoint)
    {
        unit closeEn = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        if (closeEn == null)
            return;

        if (closeEn != null)
        {
            // The AI reach is 400 × 10 = 4000 units from the drag point to the enemy's home.
            if (Vector2.Distance(parent.GetCurrentDragPoint(), closeEn.GetHome()) < arrowVelocity * arrowTimer)
            {
                parent.aimingPower = this;
                direction = (closeEn.GetHome() - parent.GetCurrentDragPoint()).normalized;
                FinishAiming();
            }



        }
    }

}
