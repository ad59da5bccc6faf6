/*
 * A timeline flag for a totem power. During planning the player drags the flag to place it and
 * drags up or down on its icon to set when it fires, from 0 to 5 seconds; a right click or double
 * click removes it. Once the manager reports state 1, editing stops and the flag counts down
 * against the turn timer. It then spawns the effect object at its position and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TimedBattleEffect : updateMe {

	public SpriteRenderer powerSprite;
	public SpriteRenderer line;
	public TextMesh num;
	public static TimedBattleEffect interacting;

	Collider2D dragCol;
	Collider2D timeCol;

	public int team;

	public GameObject effectObj;
	public GameObject preEffect;
	bool launchedPreEffect;
	
	public float time = 2;
	public bool draggable = true;
	public bool timeable = true;
	public static List<TimedBattleEffect> effects = null;

	/// <summary>
	/// Time rounded to 0.2 second steps, which is 1/TSCALE; the label shows it while planning, and
	/// it becomes the firing time when state 1 begins.
	/// </summary>
	float actualTime = 2;
	float TSCALE = 5;

	Coroutine editRtn;
	bool dragging;

	bool timing;

	public string power = string.Empty;
	public AbbolAbility parent;

	CircleCollider2D mouseOverCircle;
	radialReticle radial;

	Vector2 radialReticlePos;

	public static TimedBattleEffect currentMouseOver;

	public float preEffectTime = 0.5f;

	Vector3 numLoc;

	void DoEffect() {
		GameObject g = GameObject.Instantiate(effectObj);
		TotemPowerEffect p = g.GetComponent<TotemPowerEffect >();
		g.transform.position = transform.position;
		p.DoEffect();


	}

	public override void DoStart () {

		// The power name picks both the icon sprite and the prefab under Totem Powers, and that
		// prefab needs a TotemPower component for the reads below.
		powerSprite.sprite = Resources.Load<Sprite>("Totem Powers/" + power);

		effectObj = Resources.Load<GameObject>("Totem Powers/" + power);
		float radius = effectObj.GetComponent<TotemPower>().radius;

		GetComponentInChildren<radialReticle>().radius = radius;

		preEffect = effectObj.GetComponent<TotemPower>().preEffect;
		preEffectTime = effectObj.GetComponent<TotemPower>().preTime;

		// EditRtn runs only up to its first yield here, before it reads dragCol or timeCol, so
		// assigning those afterwards is still in time.
		editRtn = StartCoroutine(EditRtn());

		dragCol = GetComponent<Collider2D>();
		timeCol = powerSprite.GetComponent<Collider2D>();

		mouseOverCircle = transform.Find("MouseOver").GetComponent<CircleCollider2D>();

		mouseOverCircle.radius = radius;

		radial = GetComponentInChildren<radialReticle>();
		radialReticlePos = radial.transform.position;

		numLoc = num.transform.localPosition;

		if (powerSprite.sprite == null) {
			num.transform.localPosition = new Vector3(-4,0,0);
		} else {
			num.transform.localPosition = numLoc;
		}

		if (effects == null) {
			effects = new List<TimedBattleEffect>();
		}
		// Stepping i back rechecks the slot the next element moved into.
		for (int i = 0; i < effects.Count; i++) {
			if (effects[i] == null) {
				effects.RemoveAt(i);
				i -= 1;
			}
		}
		effects.Add(this);

		uiTimeline.inst.AddFlag(this);

	}

	void RegUpdate() {

	}

	float clickTimer;

	void Update() {

		clickTimer -= Time.deltaTime;

		if (GetComponent<menuButton>().ClickOff()) {
			// A release opens a 0.5 second window in which another press counts as a double click.
			clickTimer = 0.5f;
		}

		// Gives up a hover claim held by this flag or by an inactive one; the check below takes it
		// back while the mouse is inside this flag's radius, and the flag replaces another holder
		// only when it is closer to the mouse.
		if (currentMouseOver == this || (currentMouseOver != null && !currentMouseOver.gameObject.activeInHierarchy)) {
			currentMouseOver = null;
		}

		if (!fgm.CutsceneOrMenu() && mouseOverCircle.OverlapPoint(camScript.GetMousePos())) {
			if (currentMouseOver == null) {
				currentMouseOver = this;
			}
			float range = (((Vector2)currentMouseOver.transform.position) - (Vector2)camScript.GetMousePos()).magnitude;
			if ((((Vector2)transform.position) - (Vector2)camScript.GetMousePos()).magnitude < range) {
				currentMouseOver = this;
			}
		}
		
		if (currentMouseOver == this) {
			if (player.inst.selected != null && player.inst.selected.aimingPower != null) {
				currentMouseOver = null;
			}
		}

	}

	public override void DoFixedUpdate() {
		
		float time2 = time;

		if (manager.GetCurrentState() == 1) {

			tools.MoveAlphaTo(powerSprite,powerSprite.color.a,0.5f);
			tools.MoveAlphaTo(num,num.color.a,0.5f);
			tools.MoveAlphaTo(GetComponent<SpriteRenderer>(),GetComponent<SpriteRenderer>().color.a,0.5f);

			// On the first state-1 tick the rounded time becomes the firing time and editing ends.
			if (editRtn != null) {
				time = actualTime;
				StopCoroutine(editRtn);
				editRtn = null;
			}

			time2 = time - manager.inst.GetTurnTimer();

			if (!launchedPreEffect && preEffect != null) {
				// Example: time 2 and preEffectTime 0.5 give t3 1.5; at a turn timer of 1.6, time2
				// is 0.4 and the pause is 0.1, which is how far the timer has run past t3.
				float t3 = time - preEffectTime;
				if (manager.inst.GetTurnTimer() >= t3) {

					//pause
					float t = preEffectTime - time2;
					if (t > 0) {
						manager.Pause(t);
					}
					
					launchedPreEffect = true;
					if (preEffect != null) {
						GameObject.Instantiate(preEffect,transform.position,Quaternion.identity);
					}
				}
			}
			
			// The effect waits out any pause, and stillActing is set on every tick until it fires.
			if (time2 <= 0 && !manager.IsPaused()) {
				DoEffect();
				Destroy(gameObject);
			} else {
				manager.stillActing = true;
			}
		}
	
		// Example: time2 1.37 gives 6.85, which rounds to 7 and so to 1.4.
		actualTime = Mathf.Round(time2*TSCALE)/TSCALE;


		// Example: actualTime 2 gives sizeThing 13, a line scaled 6.5 tall and centred at y 9.5,
		// and the icon at y 29.
		float sizeThing = 3 + actualTime*TSCALE;

		float sizeThing2 = sizeThing/2;

		float yThing = 3 + sizeThing2;


		float ytt = 3 + sizeThing2 + sizeThing2 + 13;

		line.transform.localScale = new Vector3(0.5f,sizeThing2,1);
		line.transform.localPosition = new Vector3(0,yThing,0);

		powerSprite.transform.localPosition = new Vector3(0,ytt,0);
		powerSprite.GetComponent<menuButton>().SetHome(new Vector3(0,ytt,0));

		if (manager.GetCurrentState() == 1) {
			// During the countdown the label shows the remaining time to a tenth of a second.
			num.text = (Mathf.Round(time2*10)/10) +"";
		} else {
			num.text = actualTime+"";
		}

		if (powerSprite.sprite == null) {
			num.transform.localPosition = new Vector3(-4,0,0);
		} else {
			num.transform.localPosition = numLoc;
		}

	}

	public void SetTime(float t) {
		time = t;
	}

	IEnumerator EditRtn() {

		dragging = false;
		timing = false;

		GetComponent<menuButton>().overrideCam = Camera.main;

		while (true) {

			yield return 1;

			Vector2 mp = camScript.GetMousePos();

			if (dragCol.OverlapPoint(mp)) {

				if (draggable && FInput.GetMouseButtonDown(0)) {
					dragging = true;
					Vector2 disp = ((Vector2)transform.position) - mp;
					while (true) {
						yield return 1;
						if (!FInput.GetMouseButton(0)) {
							break;
						}
						mp = camScript.GetMousePos();
						transform.position = mp + disp;
						GetComponent<menuButton>().SetHome(transform.position);
					}
					dragging = false;
				} else if (FInput.GetMouseButtonDown(1) || DoubleClicked()) {
					Remove();
					yield return 1;
				}
			}

			if (timeable && timeCol.OverlapPoint(mp)) {
				tools.MoveAlphaTo(powerSprite,1,Time.deltaTime*4);
				tools.MoveAlphaTo(num,1,Time.deltaTime*4);
				if (FInput.GetMouseButtonDown(0)) {
					interacting = this;
					timing = true;
					float start = mp.y;
					// Editing starts from the rounded value shown, so a click with no movement
					// keeps that value.
					time = actualTime;
					float tstart = time;
					while (true) {
						yield return 1;

						if (!FInput.GetMouseButton(0)) {
							break;
						}
						mp = camScript.GetMousePos();

						// Each world unit of vertical drag shifts the time by 0.2 seconds, so
						// dragging up 10 units from 1 gives 3.
						time = tstart + (mp.y - start)/TSCALE;
						time = Mathf.Clamp(time,0,5);
					}
					interacting = null;
					timing = false;
				} else if (FInput.GetMouseButtonDown(1) || DoubleClicked()) {
					Remove();
					yield break;
				}
			} else {
				tools.MoveAlphaTo(powerSprite,0.3f,Time.deltaTime*4);
				tools.MoveAlphaTo(num,0.3f,Time.deltaTime*4);
			}
		}
	}

	void LateUpdate() {
		if (radial != null) {
			radialReticlePos = Vector2.Lerp(radialReticlePos,transform.position,Time.deltaTime*12);
			radial.transform.position = new Vector3(radialReticlePos.x,radialReticlePos.y,radial.transform.position.z);
		}
	}

	void Remove() {
		//remove this
		soundPlayer.PlayFromResources("VisionSounds/flash0",0.4f,1);

		// Gives the parent ability back the use this flag took, never going below zero.
		parent.usesSoFar--;
		if (parent.usesSoFar < 0) {
			parent.usesSoFar = 0;
		}

		Destroy(gameObject);

	}

	bool DoubleClicked() {
		return clickTimer > 0 && GetComponent<menuButton>().ClickOn();
	}


}
