/*
 * Fires one exploding arrow after a speed-dependent delay, steering it at a cannon when
 * felinaBehavior names one to destroy. Aiming works as in the other felina shots. StartAbility
 * takes the direction from the auto target, the click, or that cannon, and records the cannon case
 * in cannonOverride so Fire keeps it. ActUpdate fires when timer runs out and finishes the ability
 * 0.3 s later.
 */
using UnityEngine;

public class felinaDashShot : ability {

	private bool pressing;
	private SpriteRenderer sr;
	bool alreadyFired = false;
	/// <summary>
	/// Set by StartAbility when a cannon was found. It makes Fire skip re-aiming, so the shot keeps
	/// the cannon's direction.
	/// </summary>
	bool cannonOverride = false;
    /// <summary>
    /// Arrow speed. Together with arrowTimer it gives the AI a reach of 1000 × 5 = 5000 units.
    /// </summary>
    private float arrowVelocity = 1000f;
    private float arrowTimer = 5f;
	public Vector2 direction = Vector2.one;
	float timer = 1f;
	public felinaDashShot() : base()
	{

	}

	float fullTimer = 0.5f;
	int numLeft = 4;
	int damage = 5;
	Vector2 origin = new Vector2 (0, 6);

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
		sr.sprite = null;
		code = 5;
        // Only one shot per use, so ActUpdate fires once and then winds down.
        numLeft = 1;
		// Searches three times as far as the other felina shots, which use 64.
		autoRadius = 192;
		noMoveAfterCast = false;
		overrideNoMove = true;
		name = "????";
		damage = 1;
		// As in the bounce shot, speed 0 waits 0.7 s and speed 60 waits 0.44 s before the shot.
		fullTimer = 0.7f - GetParentMan().speed * 0.004333333f;
		description = "???";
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
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(mPos - parent.truePos),false);
		SetReticle(0, 0, 0);
		// At zero mouse distance there is no direction, so the reticle is parked off-screen.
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
		if (numLeft > 0) {

                timer -= unit.fdt();

            if (timer < 0) {

                Fire ();

                alreadyFired = true;

				// After the only shot, timer becomes 0.3 s, and the ability finishes that long
				// afterwards.
				timer = 0.3f;


			}
		} else {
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
        if (useAutoTrack)
        {
            unit autoEn = FindInAutoCircle(true, false, false, false);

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
		// A cannon to destroy takes priority over both the auto target and the click.
		smallCannon s = felinaBehavior.FindCannonToDestroy();
		cannonOverride = s != null;

		if (s != null) {
			Debug.Log ("oh shit");

			direction = ((Vector2)s.transform.position - (Vector2)parent.truePos).normalized;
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

        if (cannonOverride)
        {
            // Keep the direction toward the cannon chosen in StartAbility.
        }
        else if (useAutoTrack)
        {
            unit autoEn = FindInAutoCircle(true, false, false, false);

            if (autoEn != null)
            {
                Vector2 enemyGonePos = autoEn.truePos;
                direction = (enemyGonePos - parent.truePos).normalized;
            }

        }
        else
        {
            // Without auto-track, the click point is jittered by up to 10 units, seeded from the
            // clock's milliseconds.
            Random.InitState(System.DateTime.Now.Millisecond);
            direction = (clickPos + Random.insideUnitCircle*10 - parent.truePos).normalized;
        }

		camScript.inst.StartRumble (1f, 0.1f, 30);

			timer += fullTimer;
				numLeft--;
		sr.sprite = abilityPrefabs.inst.GetBow (tools.TrueAngle (direction), true);
        GameObject arrowObj = Object.Instantiate(Resources.Load("felinaDashArrow")) as GameObject;
		arrowObj.GetComponent<arrow> ().velocity = direction * arrowVelocity;
		// The arrow starts at the bow origin, 6 units above the unit.
		arrowObj.GetComponent<arrow> ().truePos = parent.truePos + origin;
		arrowObj.GetComponent<arrow> ().team = parent.team;
		arrowObj.GetComponent<arrow> ().damage = damage;
		arrowObj.GetComponent<arrow> ().parent = parent;
		arrowObj.GetComponent<arrow> ().explode = true;
		soundPlayer.PlaySound (22);
		soundPlayer.PlaySound (23);
		// Called last, after all fields are set, so the arrow starts from these values.
		arrowObj.GetComponent<arrow> ().OverrideStart ();
	}

    public override void AIEvaluateChild(int queuePoint)
    {
        unit closeEn = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        if (closeEn == null)
            return;

        if (closeEn != null)
        {
            if (Vector2.Distance(parent.GetCurrentDragPoint(), closeEn.GetHome()) < arrowVelocity * arrowTimer)
            {
                // Unlike the other felina shots, the AI here also needs an unobstructed line from
                // the drag point to the enemy's home.
                if (Physics2D.Linecast(parent.GetCurrentDragPoint(), closeEn.GetHome(), abilityPrefabs.inst.justObstMask).collider == null)
                {
                    parent.aimingPower = this;
                    direction = (closeEn.GetHome() - parent.GetCurrentDragPoint()).normalized;
                    FinishAiming();
                }
            }



        }
    }

}
