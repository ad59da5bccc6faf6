/*
 * Fires a volley of bombs at random enemies over about five seconds. Reset prepares a bow sprite
 * attached to the unit's body. AimUpdate tracks the mouse with a reticle until a click calls
 * FinishAiming. StartAbility sets the volley size from the number of active golem nodes and
 * schedules the first shot. ActUpdate then calls Fire each time timer runs out, and ends the
 * ability once numLeft is zero and timer runs out again; Fire uses spotsSoFar, sized by
 * StartAbility, to keep bomb spots apart.
 */
using UnityEngine;

public class felinaAerialShot : ability {

	private bool pressing;
	private SpriteRenderer sr;
	bool alreadyFired = false;
    /// <summary>
    /// Landing spots of bombs already launched in this volley. Fire writes index numLaunched, so
    /// the length StartAbility gives the array bounds the number of shots.
    /// </summary>
    Vector2[] spotsSoFar;
    /// <summary>
    /// Used only for the auto-track lead and the AI range; the bombs themselves move at 48.
    /// </summary>
    private float arrowVelocity = 400f;
    /// <summary>
    /// With arrowVelocity this gives the AI a reach of 400 × 10 = 4000 units in AIEvaluateChild.
    /// </summary>
    private float arrowTimer = 10f;
    int numLaunched = 0;
	public Vector2 direction = Vector2.one;
	/// <summary>
	/// Countdown to the next shot, or after the last shot to the end of the ability. ActUpdate
	/// subtracts frame time and Fire adds the shot interval.
	/// </summary>
	float timer = 1f;
	public felinaAerialShot() : base()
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

        // The sprite object is fetched only once. Later Resets just re-parent it, so it follows
        // the body drawer when there is one.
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
		fullTimer = 0.5f;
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
		parent.mobStats.hasWeapon = false;
		Vector2 mPos = Camera.main.ScreenToWorldPoint (FInput.mousePosition);
		if (parent.drawer.wep) {
		}
		sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(Vector2.up),false);
		sr.transform.localScale = Vector3.one * 4;
		SetReticle(0, 0, 0);
		// At zero distance there is no aim direction to normalize, so the reticle is parked
		// off-screen instead.
		if (Vector2.Distance (mPos, parent.truePos) > 0) {
			float range = 2000;
			if (reticle != null) {
				Vector2 reticlePos = parent.truePos + ( mPos - parent.truePos ).normalized * range;
				// The reticle goes 2000 units out along the mouse direction, pulled back to the
				// first obstacle on a line from the bow origin 6 units above the unit.
				RaycastHit2D rc = Physics2D.Linecast (parent.truePos + origin, reticlePos, abilityPrefabs.inst.justObstMask);
				if (rc.collider != null) {
					reticlePos = rc.point;
				}
				reticle.transform.position = tools.RoundVector (reticlePos, -80);
				reticle.GetComponent<abilityReticle> ().parent = parent;
				reticle.GetComponent<abilityReticle> ().parentDisp = origin;

			}
			// Because pressing is set just above, a click that is not over the GUI passes the next
			// test in the same frame. A click over the GUI only clears pressing.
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
		// The z offset puts the bow in front of or behind the body, and the unit turns to face the
		// mouse vertically.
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
            // Fire adds the next interval to timer rather than resetting it, so any time left over
            // carries into the next wait.
            if (numLeft > 0)
            {
                timer -= unit.fdt();
                if (timer < 0)
                {

                    Fire();
                    alreadyFired = true;

                }
            }
            else
            {
            // After the last shot, the remaining interval runs out first; only then does the
            // ability finish and the weapon come back.
            timer -= unit.fdt();

            if (timer < 0)
            {
                sr.sprite = null;
                parent.FinishActAbility(false);
                parent.mobStats.hasWeapon = true;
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
                // Leads a moving target: velocity is last frame's movement over frame time. For
                // example, 2 units in 1/60 s is 120 per second; at 400 units away the lead time is
                // 400 / 400 + 0.5 = 1.5 s, so the aim moves 180 units ahead.
                Vector2 enemyGonePos = autoEn.truePos + (autoEn.truePos - autoEn.prevPos) / unit.fdt() * ((autoEn.truePos - parent.truePos).magnitude / arrowVelocity + fullTimer);
                direction = (enemyGonePos - parent.truePos).normalized;
            }
        }
        else
        {
            direction = (clickPos - parent.truePos).normalized;
        }

        numLaunched = 0;

        int numCannonsOnField = 0;

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("aiNode"))
        {
            if (go.name == "golemnode" && go.activeSelf)
                {
                numCannonsOnField++;
            }
        }

        // Each active golem node costs three bombs: none gives 12, two give 6. Four or more gives
        // none, and the ability then ends on its next update.
        numLeft = Mathf.Max(0, 12 - numCannonsOnField * 3);
        spotsSoFar = new Vector2[numLeft];


        numLaunched = 0;
        ttt = 1f;
        SetWeaponSprite(null);
        parent.mobStats.hasWeapon = false;
        sr.sprite = abilityPrefabs.inst.GetBow(tools.TrueAngle(direction), false);
        sr.transform.localScale = Vector3.one * 4;
        // Spreads the volley over five seconds, so 12 bombs give a first delay of 5 / 12 ≈ 0.42 s.
        // With zero bombs the delay is 0, and the ability finishes at once.
        timer = numLeft > 0 ? 5f / numLeft : 0f;
		if (direction.y > 0)
        {
            float h = -1f;

            // The bow sits 6 units higher when parented straight to the unit rather than to the
            // body drawer.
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
    /// <summary>
    /// Time to impact given to the next bomb. It starts at 1 s and grows by one shot interval per
    /// bomb, so bombs land in launch order about one interval apart.
    /// </summary>
    float ttt = 1f;

	private void Fire()
	{

        // Each bomb aims at a random enemy rather than the aimed direction, and direction is then
        // pointed at that enemy.
        unit tt = parent.commander.FindRandomEnemy();

		camScript.inst.StartRumble (1f, 0.1f, 30);
			// numLeft + numLaunched still equals the volley size N here, so every interval is 5 /
			// N seconds.
			timer += (5f / (numLeft + numLaunched));
				numLeft--;
		sr.sprite = abilityPrefabs.inst.GetBow (tools.TrueAngle (direction), true);

        direction = tt.truePos - parent.truePos;


        int failuresSoFar = 0;

        Vector2 spot = parent.truePos;

        bool spotTaken = true;

        // Tries up to 70 random spots around the target's last queue point and rejects any within
        // 36 units of an earlier bomb; after 70 failures the last try is kept anyway. The radius
        // grows with the volley and with each failure: for 12 bombs the first try uses 25 + 11 × 5
        // + 1 = 81.
        while (failuresSoFar < 70 && spotTaken)
        {
            spotTaken = false;
            failuresSoFar++;
            spot = tt.LastQueuePoint().position + Random.insideUnitCircle * (25 + (numLeft + numLaunched) * 5 + failuresSoFar);

            for (int i = 0; i < numLaunched; i++)
            {
                if ((spot - spotsSoFar[i]).magnitude < 36)
                {
                    spotTaken = true;
                }

            }
        }

        spotsSoFar[numLaunched] = spot;
        numLaunched++;

        GameObject tmpObj = Object.Instantiate(Resources.Load("battleBomb32")) as GameObject;


        battleBomb bb = tmpObj.GetComponent<battleBomb>();


        bb.velocity = direction.normalized * 48;
        bb.timeToImpact = ttt;
        ttt = ttt + 5f / (numLeft + numLaunched);
        bb.transform.position = spot;

        // A separate short-lived shot rises from the unit as the visible launch, apart from the
        // bomb placed at spot.
        GameObject tempShot = Object.Instantiate(Resources.Load("felinaShootUp")) as GameObject;

        arrowBouncer aB = tempShot.GetComponent<arrowBouncer>();
        aB.transform.position = parent.truePos;

        aB.truePos = parent.truePos;

        aB.initialVelocity = direction.normalized * 48;

        aB.lifetime = 0.5f;
        aB.parent = parent;
        aB.initialH = parent.drawer.drawBodyHeight;

        soundPlayer.PlaySound(22);

		soundPlayer.PlaySound(23);
	}

    public override void AIEvaluateChild(int queuePoint)
    {
        // Commits only when the closest enemy within 500 has its home within 4000 units of the
        // drag point. It then aims straight at that home.
        unit closeEn = aiTools.FindClosestEnemy(parent, 500, false, false, false);
        if (closeEn == null)
            return;

        if (closeEn != null)
        {
            if (Vector2.Distance(parent.GetCurrentDragPoint(), closeEn.GetHome()) < arrowVelocity * arrowTimer)
            {
                parent.aimingPower = this;
                direction = (closeEn.GetHome() - parent.GetCurrentDragPoint()).normalized;
                FinishAiming();
            }



        }
    }

}
