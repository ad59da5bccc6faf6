/*
 * Builds and animates a layered sprite figure for a unit. A shadow and a drawBody transform sit
 * under the unit, and drawBody holds the legs, a body with skin, a head with a helmet, hair and a
 * weapon, plus "faded" copies of most of those renderers. Awake builds the empty objects, DoStart
 * binds the unit component and resets timers, and the first FixedUpdate that finds the unit's
 * repMan fills in the sprites through Generate. Each FixedUpdate then gets a state from motion and
 * facing in GetState, swaps torso and leg frames, offsets parts in SetDisplacement and eases
 * opacity toward a target chosen from stealth and team visibility. LateUpdate stores truePos so
 * the next GetState can detect movement, and Fire briefly replaces the normal animation with a
 * firing pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class unitDrawer : MonoBehaviour
{
	/// <summary>
	/// True for units drawn by a mobDrawer body. DoStart copies it from the unit, and Generate
	/// forces it on when mobName is longer than one character; it also skips the fire pose and the
	/// weapon sprites.
	/// </summary>
	public bool mob;

	public unit self;

	/// <summary>
	/// Source of appearance data (jobType, colors, hair, helmet, extraHeight, mobName). It is taken
	/// from the unit's repMan when unset.
	/// </summary>
	public man selfMan;

	public int team;

	public GameObject skin;

	public GameObject body;

	public GameObject hair;

	public GameObject helmet;

	public GameObject head;

	public GameObject wep;

	public GameObject shield;

	public GameObject shadow;

	private SpriteRenderer headFadedSprite;

	public SpriteRenderer bodySprite;

	public SpriteRenderer skinSprite;

	public SpriteRenderer legs;

	/// <summary>
	/// Parent of every drawn part except the shadow. It is moved for height and crouch and scaled
	/// by Visible.
	/// </summary>
	public Transform drawBody;

	private bool generated;

	public float animScale = 1f;

	/// <summary>
	/// Animation state written by GetState: 0 idle facing down, 1 idle facing up, 2 moving facing
	/// down, 3 moving facing up.
	/// </summary>
	public int currentState;

	/// <summary>
	/// Walk frame 0..3. Frames 0 and 2 raise the body and weapon one unit; 1 and 3 are the lower
	/// step.
	/// </summary>
	private int currentFrame;

	/// <summary>
	/// Countdown to the next walk frame, reloaded with runFrameTime.
	/// </summary>
	private float timer;

	private float flickerTimer;

	/// <summary>
	/// Set to 1 by ArrowHit and counted down each step. While it is positive, flickerTimer restarts
	/// at 0.14 whenever it runs out.
	/// </summary>
	private float arrowHitTimer;

	public float baseRunFrameTime;

	/// <summary>
	/// Seconds of unit.fdt (scaled by animScale) per walk frame. At 0.3, a four-frame cycle takes
	/// 1.2.
	/// </summary>
	public float runFrameTime = 0.3f;

	private bool stealthed;

	/// <summary>
	/// Repeating countdown over IDLE_ANIMTIMER_TOTAL that drives the alert crouch bob; see
	/// IdleCrouch.
	/// </summary>
	private float idleTimer;

	private float idleMaxTimer;

	/// <summary>
	/// Value idleTimer is reset to while walking. It keeps its default 0 in this class, so the idle
	/// cycle restarts when walking stops.
	/// </summary>
	private float kidm;

	private int flashes;

	/// <summary>
	/// State from the previous step, used to refresh the walk sprite on the step a unit starts
	/// moving.
	/// </summary>
	private int prevState;

	public bool beingKnocked;

	public bool stopDisplacing;

	public bool crouched;

	private int fireDirection;

	/// <summary>
	/// -1 means not firing. Fire sets it to 0, and FixedUpdate returns it to -1 once fireTimer runs
	/// out.
	/// </summary>
	private int fireFrame = -1;

	private float fireTimer;

	public bool dontSetWeapon;

	/// <summary>
	/// Offset used for the shadow: plus (0,-1,2) it places the shadow at (0,6,2) relative to the
	/// unit.
	/// </summary>
	private Vector2 displace = new Vector2(0f, 7f);

	/// <summary>
	/// Local height of drawBody above the unit's origin; crouching lowers it by one.
	/// </summary>
	public float drawBodyHeight = 7f;

	private float hitFlash = 0.2f;

	/// <summary>
	/// Current opacity, eased toward each SetOpacity target rather than jumped to.
	/// </summary>
	private float op = 1f;

	public string shadowString = "shadow";

	/// <summary>
	/// False here, so no DrawOutline components are added in GenerateParts or Generate.
	/// </summary>
	public static readonly bool OUTLINE_SPRITES = false;

	/// <summary>
	/// Works together with IDLE_ANIMTIMER_TOTAL: idleTimer wraps over 1.2 seconds and the alert
	/// crouch shows while it is below 0.6, so each half of the bob lasts 0.6.
	/// </summary>
	public static readonly float IDLE_ANIMTIMER_DOWN = 0.6f;

	public static readonly float IDLE_ANIMTIMER_TOTAL = 1.2f;

	/// <summary>
	/// The unit's truePos as of the last LateUpdate; GetState treats any difference as movement.
	/// </summary>
	private Vector2 prevPos;

	public static float idleAnimTimer;

	public bool groupDragging;

	/// <summary>
	/// Budget for Visible: it drops by one on every call, and only calls that leave it above zero
	/// change drawBody's scale.
	/// </summary>
	private int jjj = 100;

	private float prevStretch;

	/// <summary>
	/// Torso set cached on the first FetchArmorSprite for the unit's jobType and team. Later
	/// changes to either keep the first set.
	/// </summary>
	private Sprite[] torsos;

	private Sprite[] skins;

	private Sprite[] legSprites;

	/// <summary>
	/// Builds the part hierarchy as soon as the component wakes, so drawBody, legs, body, skin,
	/// head, hair, helmet and shadow exist before Generate fills them with sprites.
	/// </summary>
	public void Awake()
	{
		GenerateParts();
	}

	/// <summary>
	/// Binds the unit component and resets per-unit state. selfMan comes from the unit's repMan
	/// only when not already assigned, and idleTimer starts at 0.5, inside the crouch half of the
	/// idle cycle.
	/// </summary>
	public void DoStart()
	{
		flashes = -2;
		self = GetComponent<unit>();
		stopDisplacing = false;
		animScale = 1f;
		if (selfMan == null && self != null)
		{
			selfMan = GetComponent<unit>().repMan;
		}
		prevPos = base.transform.position;
		if (self != null)
		{
			team = self.team;
		}
		mob = GetComponent<unit>().mob;
		idleMaxTimer = 0.5f;
		arrowHitTimer = 0f;
		flickerTimer = 0f;
		op = 1f;
		idleTimer = idleMaxTimer;
	}

	/// <summary>
	/// Coroutine that asks SetOpacity for full opacity twice per yield, so op rises by two easing
	/// steps per frame until it reaches 1. If op is already 1, it ends without yielding.
	/// </summary>
	public IEnumerator FadeIn()
	{
		while (op < 1f)
		{
			yield return true;
			SetOpacity(1f);
			SetOpacity(1f);
		}
	}

	/// <summary>
	/// Skipped when drawBody is absent or the object is inactive in the hierarchy. Otherwise it
	/// passes drawBody, 0.07 and num to fgm.inst.FlashActive.
	/// </summary>
	public void HitFlash(int num)
	{
		if (drawBody == null)
		{
			return;
		}
		if (base.gameObject.activeInHierarchy)
		{
			fgm.inst.FlashActive(drawBody.gameObject, 0.07f, num);
		}
	}

	public void StopFlashing()
	{
		flashes = 0;
	}

	private void FlashUpdate()
	{
	}

	/// <summary>
	/// Mob units hide the humanoid legs every step, both by disabling the renderer and by zeroing
	/// its alpha.
	/// </summary>
	private void FixMobStuff()
	{
		if (self == null || !self.mob)
		{
			return;
		}
		if (legs != null)
		{
			legs.enabled = false;
			tools.SetAlpha(legs, 0f);
		}
	}

	/// <summary>
	/// True only while idleTimer is in the first 0.6 of its 1.2 cycle and the unit's baseAI reports
	/// Alert. A unit without baseAI never idle-crouches. For an alert unit, idleTimer 0.4 gives
	/// true and 0.9 gives false.
	/// </summary>
	private bool IdleCrouch()
	{
		if (idleTimer < IDLE_ANIMTIMER_DOWN)
		{
			baseAI ai = self.GetComponent<baseAI>();
			if (ai != null && ai.Alert())
			{
				return true;
			}
			return false;
		}
		return false;
	}

	private void FixedUpdate()
	{
		// idleTimer wraps by adding 1.2 rather than resetting, so leftover time is kept: 0.01
		// minus a 0.02 step gives -0.01, which becomes 1.19.
		idleTimer -= Time.fixedDeltaTime;
		if (idleTimer <= 0f)
		{
			idleTimer += IDLE_ANIMTIMER_TOTAL;
		}
		FixMobStuff();
		if (self == null)
		{
			self = GetComponent<unit>();
		}
		// Nothing is drawn until the unit and its repMan exist, since Generate needs repMan.
		if (self == null || self.repMan == null)
		{
			return;
		}
		// keepStatic pins the shadow just under drawBody with a tiny z offset. Otherwise the
		// shadow sits at displace plus (0,-1,2).
		if (self != null && self.status != null && shadow != null)
		{
			if (self.status.keepStatic)
			{
				shadow.transform.localPosition = drawBody.transform.localPosition + new Vector3(0f, -1f, 1E-03f);
			}
			else
			{
				shadow.transform.localPosition = (Vector3)displace + new Vector3(0f, -1f, 2f);
			}
		}
		// Mobs and units whose visibleOverride is false take this branch every step. The figure is
		// generated if needed, faded toward 0 and its height reset, and the animation, visibility
		// and fire logic below is skipped.
		if (mob || !self.visibleOverride)
		{
			if (!generated && self != null)
			{
				Generate();
			}
			SetOpacity(0f);
			FlashUpdate();
			drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f, drawBodyHeight), 0f);
			return;
		}
		GetState();
		// Normal animation runs only when no fire pose is active; otherwise the else branch holds
		// the bow pose.
		if (fireFrame == -1)
		{
			if (!generated && self != null)
			{
				Generate();
			}
			if (legs == null)
			{
				return;
			}
			// Legs are children of drawBody, so raising them one unit while drawBody drops one
			// keeps them in place in world space while the rest of the figure sinks.
			if (crouched || IdleCrouch())
			{
				legs.transform.localPosition = new Vector3(0f, 1f, 0f);
				drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f, drawBodyHeight), 0f) + new Vector3(0f, -1f, 0f);
			}
			else
			{
				legs.transform.localPosition = new Vector3(0f, 0f, 0f);
				drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f, drawBodyHeight), 0f);
			}
			if (arrowHitTimer > 0f)
			{
				arrowHitTimer -= unit.fdt();
				flickerTimer -= unit.fdt();
				if (flickerTimer <= 0f)
				{
					flickerTimer = 0.14f;
				}
			}
			IdleUpdate();
			if (bodySprite == null)
			{
				return;
			}
			// Idle states show a single torso frame, while walk states step through four: walking
			// down uses torso indices 2..5 and walking up uses 6..9. For example, at frame 3 the
			// next expiry wraps to frame 0 and shows index 2 when facing down.
			switch (currentState)
			{
			case 0:
				bodySprite.sprite = FetchArmorSprite(0);
				skinSprite.sprite = FetchSkinSprite(0);
				currentFrame = 0;
				break;
			case 1:
				bodySprite.sprite = FetchArmorSprite(1);
				skinSprite.sprite = FetchSkinSprite(1);
				currentFrame = 0;
				break;
			case 2:
				timer -= unit.fdt() * animScale;
				if (timer < 0f)
				{
					currentFrame++;
					if (currentFrame > 3)
					{
						currentFrame = 0;
					}
					bodySprite.sprite = FetchArmorSprite(2 + currentFrame);
					skinSprite.sprite = FetchSkinSprite(2 + currentFrame);
					timer = runFrameTime;
				}
				// Sets the sprite on the first walking step so the figure does not keep the idle
				// torso until the timer next expires.
				if (prevState != currentState)
				{
					bodySprite.sprite = FetchArmorSprite(2 + currentFrame);
					skinSprite.sprite = FetchSkinSprite(2 + currentFrame);
				}
				break;
			case 3:
				timer -= unit.fdt() * animScale;
				if (timer < 0f)
				{
					currentFrame++;
					if (currentFrame > 3)
					{
						currentFrame = 0;
					}
					bodySprite.sprite = FetchArmorSprite(6 + currentFrame);
					skinSprite.sprite = FetchSkinSprite(6 + currentFrame);
					timer = runFrameTime;
				}
				if (prevState != currentState)
				{
					bodySprite.sprite = FetchArmorSprite(2 + currentFrame);
					skinSprite.sprite = FetchSkinSprite(2 + currentFrame);
				}
				break;
			}
			prevState = currentState;
			// Visibility to the player's team is read once and reused by both the stealth and the
			// non-stealth opacity choices below.
			bool visibleToPlayer = self.VisibleToTeam(player.Team());
			if (!stopDisplacing)
			{
				SetDisplacement();
			}
			stealthed = self.Concealed();
			// Stealthed units on the player's team stay opaque if visible to team 1 and drop to a
			// quarter otherwise. Other stealthed units show, with their hTag, only when the
			// player's team sees them.
			if (stealthed)
			{
				if (self.team == player.Team())
				{
					if (self.VisibleToTeam(1))
					{
						SetOpacity(1f);
					}
					else
					{
						SetOpacity(0.25f);
					}
				}
				else if (visibleToPlayer)
				{
					SetOpacity(1f);
					if (self.hTag != null)
					{
						self.hTag.gameObject.SetActive(value: true);
					}
				}
				else
				{
					SetOpacity(0f);
					if (self.hTag != null)
					{
						self.hTag.gameObject.SetActive(value: false);
					}
				}
			}
			else if (groupDragging)
			{
				// Units being group dragged are drawn at a quarter opacity, and the override block
				// below is skipped for them.
				SetOpacity(0.25f);
			}
			else if (visibleToPlayer)
			{
				SetOpacity(1f);
				if (self.hTag != null)
				{
					self.hTag.gameObject.SetActive(value: true);
				}
			}
			// This block runs after the stealth branch and overrides it: when not group dragging,
			// a unit the player's team cannot see ends at opacity target 0 even if the stealth
			// branch set 1, and a non-stealthed unit is set to 1 only if visible and is otherwise
			// hidden.
			if (!groupDragging)
			{
				if (!stealthed && visibleToPlayer)
				{
					SetOpacity(1f);
					if (self != null && self.hTag != null)
					{
						self.hTag.gameObject.SetActive(value: true);
					}
				}
				if (!visibleToPlayer)
				{
					SetOpacity(0f);
					if (self.hTag != null)
					{
						self.hTag.gameObject.SetActive(value: false);
					}
				}
			}
		}
		else
		{
			// While firing, the pose is redrawn every step and fireTimer, set to 0.2 by Fire,
			// drains by unit.dt(). Once it goes negative, the next step returns to normal
			// animation.
			FireFrameUpdate(fireFrame);
			fireTimer -= unit.dt();
			if (fireTimer < 0f)
			{
				fireFrame = -1;
			}
		}
		FlashUpdate();
	}

	private void IdleUpdate()
	{
	}

	/// <summary>
	/// Eases op toward a by at most unit.dt() * 2 per call, then writes op into every
	/// SpriteRenderer under drawBody except those named "nofade" or containing "faded". Renderers
	/// on layer 25 get a fifth of op. If unit.dt() returns 0.02, op moves 0.04 per call, so going
	/// from 1 to 0.25 takes 19 calls. A step that calls it twice moves op twice as far.
	/// </summary>
	public void SetOpacity(float a)
	{
		// Once op reaches the target, the renderers' colors are left alone, so they are only
		// rewritten while a fade is in progress.
		if (a == op)
		{
			return;
		}
		op = tools.FloatMoveTo(op, a, unit.dt() * 2f);
		foreach (SpriteRenderer spriteRenderer in drawBody.GetComponentsInChildren<SpriteRenderer>())
		{
			if (!(spriteRenderer.name == "nofade") && !spriteRenderer.name.Contains("faded"))
			{
				Color color = spriteRenderer.color;
				spriteRenderer.color = new Color(color.r, color.g, color.b, op);
				if (spriteRenderer.gameObject.layer == 25)
				{
					spriteRenderer.color = new Color(color.r, color.g, color.b, op * 0.2f);
				}
			}
		}
		// The shadow's alpha is 0.4 times op, so a fully opaque unit casts a shadow at alpha 0.4.
		tools.SetAlpha(shadow.GetComponent<SpriteRenderer>(), 0.4f * op);
		// Particles under drawBody pause at full transparency and resume once op is above 0.
		foreach (ParticleSystem particleSystem in drawBody.GetComponentsInChildren<ParticleSystem>())
		{
			if (op == 0f)
			{
				particleSystem.Pause();
			}
			else if (!particleSystem.isPlaying)
			{
				particleSystem.Play();
			}
		}
	}

	/// <summary>
	/// The unit counts as moving when its moving or dragging flag is set, when a timeline preview
	/// is running (PREVIEW_TIME at or above 0) and the player commands it, or when truePos changed
	/// since the last LateUpdate while it is not knocked up. Facing up then picks 3 or 1, otherwise
	/// 2 or 0. Without a unit, status or player.inst, currentState keeps its last value.
	/// </summary>
	public void GetState()
	{
		if (self == null || self.status == null || player.inst == null)
		{
			return;
		}
		if (self.moving || self.dragging || (uiTimeline.PREVIEW_TIME >= 0f && self.PlayerIsCommander()) || (prevPos != self.truePos && !self.status.knockedUp))
		{
			if (self.facingUp)
			{
				currentState = 3;
			}
			else
			{
				currentState = 2;
			}
		}
		else if (self.facingUp)
		{
			currentState = 1;
		}
		else
		{
			currentState = 0;
		}
	}

	/// <summary>
	/// Stores truePos after the frame's updates; GetState in later fixed steps compares against it.
	/// </summary>
	private void LateUpdate()
	{
		if (self == null || self.status == null)
		{
			return;
		}
		prevPos = self.truePos;
	}

	/// <summary>
	/// Directions 0 and 1 use archer fire index 6 + i and directions 2 and 3 use 1 + i; the bow
	/// uses 2 + i in every direction. fireFrame stays 0 from Fire until it times out, so this shows
	/// index 6 or 1 with bow 2. Mobs are left to their own drawing.
	/// </summary>
	private void FireFrameUpdate(int i)
	{
		if (mob)
		{
			return;
		}
		SetDisplacement();
		switch (fireDirection)
		{
		case 0:
			bodySprite.sprite = spriteRef.GetArcherFire((int)selfMan.jobType, 6 + i);
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2 + i);
			break;
		case 1:
			bodySprite.sprite = spriteRef.GetArcherFire((int)selfMan.jobType, 6 + i);
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2 + i);
			break;
		case 2:
			bodySprite.sprite = spriteRef.GetArcherFire((int)selfMan.jobType, 1 + i);
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2 + i);
			break;
		case 3:
			bodySprite.sprite = spriteRef.GetArcherFire((int)selfMan.jobType, 1 + i);
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetArcherBow(2 + i);
			break;
		}
	}

	/// <summary>
	/// Weapon-only placement, used for mobs. A z of -0.003 facing down and +0.003 facing up flips
	/// its depth order against the body, and walk frames 0 and 2 lift it by one.
	/// </summary>
	public void SetJustWeapon()
	{
		GetState();
		switch (currentState)
		{
		case 0:
			wep.transform.localPosition = new Vector3(0f, 0f, -0.003f);
			break;
		case 1:
			wep.transform.localPosition = new Vector3(0f, 0f, 0.003f);
			break;
		case 2:
			if (currentFrame == 0 || currentFrame == 2)
			{
				wep.transform.localPosition = new Vector3(0f, 1f, -0.003f);
			}
			else
			{
				wep.transform.localPosition = new Vector3(0f, 0f, -0.003f);
			}
			break;
		case 3:
			if (currentFrame == 0 || currentFrame == 2)
			{
				wep.transform.localPosition = new Vector3(0f, 1f, 0.003f);
			}
			else
			{
				wep.transform.localPosition = new Vector3(0f, 0f, 0.003f);
			}
			break;
		}
	}

	/// <summary>
	/// Offsets come from fixed baselines, plus selfMan.extraHeight for the head and hair. With
	/// extraHeight 2, idle head and hair sit at y 1 and the weapon at 0. Walk frames 0 and 2 match
	/// that; frames 1 and 3 drop the head to 0, the weapon to -1 and the body from 0 to -1. Facing
	/// up flips the sign of each z offset, reversing hair, head and weapon depth order.
	/// </summary>
	public void SetDisplacement()
	{
		int idleY = -1;
		int idleHeadY = idleY + selfMan.extraHeight;
		int walkY = -1;
		int walkHeadY = walkY + selfMan.extraHeight;
		int stepY = -2;
		int stepHeadY = stepY + selfMan.extraHeight;
		if (mob)
		{
			SetJustWeapon();
			return;
		}
		switch (currentState)
		{
		case 0:
			hair.transform.localPosition = new Vector3(0f, idleHeadY, 0.002f);
			head.transform.localPosition = new Vector3(0f, idleHeadY, -0.001f);
			wep.transform.localPosition = new Vector3(0f, idleY + 1, -0.003f);
			break;
		case 1:
			hair.transform.localPosition = new Vector3(0f, idleHeadY, -0.002f);
			head.transform.localPosition = new Vector3(0f, idleHeadY, 0.001f);
			wep.transform.localPosition = new Vector3(0f, idleY + 1, 0.003f);
			break;
		case 2:
			// Walking pins idleTimer to kidm each step. Once the unit stops, the next FixedUpdate
			// wraps it to about 1.18, so the idle crouch waits about 0.6 seconds.
			idleTimer = kidm;
			if (currentFrame == 0 || currentFrame == 2)
			{
				hair.transform.localPosition = new Vector3(0f, walkHeadY, 0.002f);
				head.transform.localPosition = new Vector3(0f, walkHeadY, -0.001f);
				wep.transform.localPosition = new Vector3(0f, walkY + 1, -0.003f);
			}
			else
			{
				hair.transform.localPosition = new Vector3(0f, stepHeadY, 0.002f);
				head.transform.localPosition = new Vector3(0f, stepHeadY, -0.001f);
				wep.transform.localPosition = new Vector3(0f, stepY + 1, -0.003f);
			}
			break;
		case 3:
			idleTimer = kidm;
			if (currentFrame == 0 || currentFrame == 2)
			{
				hair.transform.localPosition = new Vector3(0f, walkHeadY, -0.002f);
				head.transform.localPosition = new Vector3(0f, walkHeadY, 0.001f);
				wep.transform.localPosition = new Vector3(0f, walkY + 1, 0.003f);
			}
			else
			{
				hair.transform.localPosition = new Vector3(0f, stepHeadY, -0.002f);
				head.transform.localPosition = new Vector3(0f, stepHeadY, 0.001f);
				wep.transform.localPosition = new Vector3(0f, stepY + 1, 0.003f);
			}
			break;
		}
		// Walking passes the frame to FetchLegs; idle passes -1 to get a standing or crouched leg
		// sprite.
		if (currentState == 2 || currentState == 3)
		{
			if (currentFrame == 0 || currentFrame == 2)
			{
				body.transform.localPosition = new Vector3(0f, idleY + 1, 0f);
			}
			else
			{
				body.transform.localPosition = new Vector3(0f, idleY, 0f);
			}
			legs.sprite = FetchLegs(currentFrame, self.facingUp);
		}
		else
		{
			body.transform.localPosition = new Vector3(0f, idleY + 1, 0f);
			legs.sprite = FetchLegs(-1, self.facingUp);
		}
		// The faded copy of the head is shown only when facing down.
		if (self != null && headFadedSprite != null)
		{
			if (self.facingUp)
			{
				headFadedSprite.enabled = false;
			}
			else
			{
				headFadedSprite.enabled = true;
			}
		}
		// The body mirrors when facingLeft and facingUp differ, that is, when facing left while
		// down or right while up. The hair mirrors on facingLeft alone.
		if (self.facingLeft != self.facingUp)
		{
			body.transform.localScale = new Vector3(-1f, body.transform.localScale.y, body.transform.localScale.z);
		}
		else
		{
			body.transform.localScale = new Vector3(1f, body.transform.localScale.y, body.transform.localScale.z);
		}
		if (self.facingLeft)
		{
			hair.transform.localScale = new Vector3(-1f, hair.transform.localScale.y, hair.transform.localScale.z);
		}
		else
		{
			hair.transform.localScale = new Vector3(1f, hair.transform.localScale.y, hair.transform.localScale.z);
		}
		// With dontSetWeapon the weapon's scale is left untouched; otherwise the weapon mirrors
		// when facing up.
		if (dontSetWeapon)
		{
			return;
		}
		if (self.facingUp)
		{
			wep.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else
		{
			wep.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Custom front or back sprites on selfMan override the torso set for that facing. Otherwise
	/// the torso comes from the cached set by facing and team. Returns null without a unit or
	/// repMan.
	/// </summary>
	private Sprite FetchArmorSprite(int index)
	{
		if (self == null || selfMan == null)
		{
			return null;
		}
		if (!self.facingUp && selfMan.customFront != null)
		{
			return selfMan.customFront;
		}
		if (self.facingUp && selfMan.customBack != null)
		{
			return selfMan.customBack;
		}
		if (torsos == null)
		{
			torsos = spriteRef.GetTorsos(selfMan.jobType, self.team);
		}
		return spriteRef.GetTorsoFrom(torsos, self.facingUp, self.team);
	}

	private Sprite FetchSkinSprite(int index)
	{
		return null;
	}

	/// <summary>
	/// Legs load once from Resources "bodySets/legs" and are picked by position. An index of -1
	/// gives sprite 1 when crouched or idle-crouching and 0 otherwise. Walk frames 0..3 map to 2..5
	/// facing down and 6..9 facing up, so the set needs at least ten sprites.
	/// </summary>
	private Sprite FetchLegs(int index, bool facingUp)
	{
		if (legSprites == null)
		{
			legSprites = Resources.LoadAll<Sprite>("bodySets/legs");
		}
		if (index == -1)
		{
			if (crouched || IdleCrouch())
			{
				return legSprites[1];
			}
			return legSprites[0];
		}
		if (facingUp)
		{
			return legSprites[6 + index];
		}
		return legSprites[2 + index];
	}

	/// <summary>
	/// drawBody, legs, body, hair, head and helmet are reused if already assigned; skin is always
	/// created new. Skin goes under body, the helmet under head four units up and the other parts
	/// under drawBody. The shadow goes directly under the unit, so it ignores drawBody's height.
	/// Faded copies are made last, so only renderers under drawBody at that point get one; the
	/// weapon added in Generate does not.
	/// </summary>
	public void GenerateParts()
	{
		if (drawBody == null)
		{
			drawBody = new GameObject("drawBody").transform;
		}
		drawBody.parent = base.transform;
		drawBody.transform.localPosition = new Vector3(0f, drawBodyHeight, 0f);
		if (shadow == null)
		{
			shadow = new GameObject("shadow");
		}
		shadow.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(shadowString);
		shadow.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.4f);
		shadow.transform.parent = base.transform;
		shadow.transform.localPosition = (Vector3)displace + new Vector3(0f, -1f, 2f);
		if (legs == null)
		{
			legs = new GameObject("legs").AddComponent<SpriteRenderer>();
		}
		legs.color = new Color(0.1f, 0.1f, 0.1f, 1f);
		legs.transform.parent = drawBody;
		legs.transform.localPosition = new Vector3(0f, 0f, 0.0011f);
		if (body == null)
		{
			body = new GameObject("body");
		}
		body.AddComponent<SpriteRenderer>();
		body.transform.parent = drawBody;
		body.transform.localPosition = new Vector3(0f, 0f, 0f);
		body.name = "body";
		skin = new GameObject("skin");
		skinSprite = skin.AddComponent<SpriteRenderer>();
		skin.transform.parent = body.transform;
		skin.transform.localPosition = new Vector3(0f, 0f, 0.001f);
		if (hair == null)
		{
			hair = new GameObject("hair").AddComponent<SpriteRenderer>().gameObject;
		}
		if (head == null)
		{
			head = new GameObject("head").AddComponent<SpriteRenderer>().gameObject;
		}
		if (helmet == null)
		{
			helmet = new GameObject("helmet").AddComponent<SpriteRenderer>().gameObject;
		}
		// The global:: qualifier is needed because the helmet field hides the helmet component
		// type inside this class.
		helmet.AddComponent<global::helmet>();
		head.transform.parent = drawBody;
		hair.transform.parent = drawBody;
		head.transform.localPosition = new Vector3(0f, 0f, -0.001f);
		head.name = "head";
		helmet.transform.parent = head.transform;
		helmet.transform.localPosition = new Vector3(0f, 4f, -0.001f);
		helmet.name = "helmet";
		GenerateFadedSprites();
		if (OUTLINE_SPRITES)
		{
			hair.AddComponent<DrawOutline>();
			head.AddComponent<DrawOutline>();
			helmet.AddComponent<DrawOutline>();
			body.AddComponent<DrawOutline>();
			legs.gameObject.AddComponent<DrawOutline>();
		}
	}

	/// <summary>
	/// Non-mob units get the weapon sprite for selfMan again.
	/// </summary>
	public void ResetWeapon()
	{
		if (!mob)
		{
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
		}
	}

	/// <summary>
	/// Runs once. It needs selfMan, taken from the unit's repMan, and returns without setting
	/// generated when there is none, so FixedUpdate retries next step. A mobName longer than one
	/// character takes the mob path: body is replaced by an instance of the mobDrawer prefab under
	/// drawBody, linked to the unit and shadow, with its own faded copy and an empty weapon sprite.
	/// </summary>
	public void Generate()
	{
		if (generated)
		{
			return;
		}
		if (selfMan == null)
		{
			selfMan = self.repMan;
			if (selfMan == null)
			{
				return;
			}
		}
		if (selfMan.mobName.Length > 1)
		{
			mob = true;
			if (mob)
			{
				body = Object.Instantiate(abilityPrefabs.inst.mobDrawer);
				body.transform.parent = drawBody;
				body.transform.localPosition = Vector3.zero;
				body.name = "mobBody";
				body.GetComponent<mobDrawer>().parent = self;
				body.GetComponent<mobDrawer>().shad = shadow;
				if (selfMan.mobName.Length > 1)
				{
					body.GetComponent<mobDrawer>().name = selfMan.mobName;
				}
				GameObject faded = new GameObject(body.gameObject.name + " faded");
				faded.layer = 13;
				faded.AddComponent<SpriteRenderer>();
				faded.AddComponent<fadedUnitSprite>();
				faded.transform.parent = body.transform;
				faded.transform.localPosition = Vector2.zero;
				faded.GetComponent<fadedUnitSprite>().parent = body.GetComponent<SpriteRenderer>();
				generated = true;
				if (wep == null)
				{
					wep = spriteRef.GetSpriteObject("spriteObject");
				}
				if (mob)
				{
					wep.GetComponent<SpriteRenderer>().sprite = null;
				}
				else
				{
					wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
				}
			}
			return;
		}
		// The health bar moves under drawBody so it follows the figure's height and crouch
		// offsets.
		if (GetComponentInChildren<healthBar>() != null)
		{
			GetComponentInChildren<healthBar>().transform.parent = drawBody;
		}
		shadow.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(shadowString);
		// A level-wide shadow sprite and color, when present, replace the default loaded from
		// shadowString.
		if (levelShadows.inst != null && levelShadows.inst.manShadow != null)
		{
			shadow.GetComponent<SpriteRenderer>().sprite = levelShadows.inst.manShadow;
			shadow.GetComponent<SpriteRenderer>().color = levelShadows.inst.shadowColor;
		}
		if (wep == null)
		{
			wep = spriteRef.GetSpriteObject("spriteObject");
		}
		if (mob)
		{
			wep.GetComponent<SpriteRenderer>().sprite = null;
		}
		else
		{
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
		}
		wep.transform.parent = drawBody;
		wep.transform.localPosition = Vector3.zero;
		// When NoWeaponsAllowed.NoWeapons() is true, the weapon object is deactivated rather than
		// removed.
		if (NoWeaponsAllowed.NoWeapons())
		{
			wep.gameObject.SetActive(value: false);
		}
		if (wep != null && wep.activeSelf && OUTLINE_SPRITES)
		{
			wep.AddComponent<DrawOutline>();
		}
		bodySprite = body.GetComponent<SpriteRenderer>();
		bodySprite.sprite = FetchArmorSprite(0);
		skinSprite.color = selfMan.skinColor;
		// Skin shows only for jobs where spriteRef.GetSkinShowing is true; otherwise the skin
		// object is scaled to zero.
		if (spriteRef.GetSkinShowing((int)selfMan.jobType))
		{
			skinSprite.color = selfMan.skinColor;
			skinSprite.sprite = spriteRef.GetNude(0);
		}
		else
		{
			skin.transform.localScale = Vector3.zero;
		}
		skin.name = "skin";
		legs.sprite = spriteRef.GetLegs(-1, false, (int)selfMan.jobType);
		hair.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHairStyle(selfMan.hairType);
		hair.GetComponent<SpriteRenderer>().color = selfMan.hairColor;
		hair.transform.parent = drawBody;
		hair.transform.localPosition = new Vector3(0f, 0f, 0.002f);
		hair.name = "hair";
		head.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHeadSprite();
		// Any helmetType above -1 clears the head sprite, while the head keeps its skin color and
		// its helmet child.
		if (selfMan.helmetType > -1)
		{
			head.GetComponent<SpriteRenderer>().sprite = null;
		}
		head.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
		helmet.GetComponent<SpriteRenderer>().color = manager.GetTeamColor(team, true, false);
		helmet.GetComponent<global::helmet>().parent = self;
		generated = true;
	}

	/// <summary>
	/// Alternative full build. Unlike Generate, it creates its own drawBody, picks the weapon from
	/// overrideWeapon, a "Torch" item or the job, instantiates the helmet prefab and offsets head,
	/// hair and helmet by extraHeight. It also copies this object's layer onto direct drawBody
	/// children that are on layer 0, and makes faded copies only when
	/// spriteRef.inst.fadedSpriteObject is set. Mobs stop once the mobDrawer body is attached.
	/// </summary>
	public void GenerateOld()
	{
		Debug.Log("echOLDDDDD");
		if (generated)
		{
			return;
		}
		if (selfMan == null)
		{
			selfMan = self.repMan;
		}
		if (selfMan.mobName.Length > 1)
		{
			mob = true;
		}
		drawBody = new GameObject("drawBody").transform;
		drawBody.parent = base.transform;
		drawBody.transform.localPosition = tools.RoundVector(new Vector2(0f, drawBodyHeight), 0f);
		if (GetComponentInChildren<healthBar>() != null)
		{
			GetComponentInChildren<healthBar>().transform.parent = drawBody;
		}
		if (shadow == null)
		{
			shadow = spriteRef.GetSpriteObject("spriteObject");
		}
		shadow.GetComponent<SpriteRenderer>().sprite = spriteRef.GetShadowSprite();
		shadow.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.4f);
		if (levelShadows.inst != null && levelShadows.inst.manShadow != null)
		{
			shadow.GetComponent<SpriteRenderer>().sprite = levelShadows.inst.manShadow;
			shadow.GetComponent<SpriteRenderer>().color = levelShadows.inst.shadowColor;
		}
		shadow.transform.parent = base.transform;
		shadow.transform.localPosition = (Vector3)displace + new Vector3(0f, -1f, 2f);
		shadow.name = "shadow";
		if (selfMan.overrideWeapon != null && selfMan.overrideWeapon != string.Empty)
		{
			wep.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapons/" + selfMan.overrideWeapon);
		}
		else if (self.HasItem("Torch"))
		{
			wep = Object.Instantiate(Resources.Load("unitTorch") as GameObject);
		}
		else
		{
			if (wep == null)
			{
				wep = spriteRef.GetSpriteObject("spriteObject");
			}
			if (mob)
			{
				wep.GetComponent<SpriteRenderer>().sprite = null;
			}
			else
			{
				wep.GetComponent<SpriteRenderer>().sprite = spriteRef.GetWeapon(selfMan);
			}
		}
		wep.transform.parent = drawBody;
		wep.transform.localPosition = Vector3.zero;
		if (mob)
		{
			body = Object.Instantiate(abilityPrefabs.inst.mobDrawer);
			body.transform.parent = drawBody;
			body.transform.localPosition = Vector3.zero;
			body.name = "mobBody";
			mobDrawer mobDraw = body.GetComponent<mobDrawer>();
			mobDraw.parent = self;
			if (selfMan.mobName.Length > 1)
			{
				body.GetComponent<mobDrawer>().name = selfMan.mobName;
			}
			generated = true;
			return;
		}
		if (body == null)
		{
			body = spriteRef.GetSpriteObject("spriteObject");
		}
		bodySprite = body.GetComponent<SpriteRenderer>();
		bodySprite.sprite = FetchArmorSprite(0);
		body.transform.parent = drawBody;
		body.transform.localPosition = new Vector3(0f, 0f, 0f);
		body.name = "body";
		if (skin == null)
		{
			skin = spriteRef.GetSpriteObject("spriteObject");
		}
		skinSprite = skin.GetComponent<SpriteRenderer>();
		skinSprite.color = selfMan.skinColor;
		skin.transform.parent = body.transform;
		skin.transform.localPosition = new Vector3(0f, 0f, 0.001f);
		if (spriteRef.GetSkinShowing((int)selfMan.jobType))
		{
			skinSprite.color = selfMan.skinColor;
			skinSprite.sprite = spriteRef.GetNude(0);
		}
		else
		{
			skin.transform.localScale = Vector3.zero;
		}
		skin.name = "skin";
		if (hair == null)
		{
			hair = spriteRef.GetSpriteObject("spriteObject");
		}
		hair.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHairStyle(selfMan.hairType);
		hair.GetComponent<SpriteRenderer>().color = selfMan.hairColor;
		hair.transform.parent = drawBody;
		hair.transform.localPosition = new Vector3(0f, selfMan.extraHeight, 0.002f);
		hair.name = "hair";
		if (head == null)
		{
			head = spriteRef.GetSpriteObject("spriteObject");
		}
		head.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHeadSprite();
		if (selfMan.helmetType > -1)
		{
			head.GetComponent<SpriteRenderer>().sprite = null;
		}
		head.GetComponent<SpriteRenderer>().color = selfMan.skinColor;
		head.transform.parent = drawBody;
		head.transform.localPosition = new Vector3(0f, selfMan.extraHeight, -0.001f);
		head.name = "head";
		helmet = Object.Instantiate(spriteRef.inst.helmet);
		helmet.GetComponent<SpriteRenderer>().color = manager.GetTeamColor(team, true, false);
		helmet.GetComponent<global::helmet>().parent = self;
		helmet.transform.parent = head.transform;
		helmet.transform.localPosition = new Vector3(0f, 4 + selfMan.extraHeight, -0.001f);
		helmet.name = "helmet";
		generated = true;
		foreach (Transform item in drawBody)
		{
			if (item.gameObject.layer == 0)
			{
				item.gameObject.layer = base.gameObject.layer;
			}
		}
		if (spriteRef.inst.fadedSpriteObject != null)
		{
			GenerateFadedSprites();
		}
	}

	/// <summary>
	/// Each renderer under drawBody, except those named "nofade", the skin renderer and layer 16,
	/// gets a child "&lt;name&gt; faded" on layer 13 whose fadedUnitSprite points back at it. The
	/// head's copy is kept so SetDisplacement can hide it when facing up. A second call also copies
	/// the faded renderers from the first, since they sit under drawBody too.
	/// </summary>
	public void GenerateFadedSprites()
	{
		foreach (SpriteRenderer spriteRenderer in drawBody.GetComponentsInChildren<SpriteRenderer>())
		{
			if (!(spriteRenderer.gameObject.name == "nofade") && !(spriteRenderer == skinSprite) && spriteRenderer.gameObject.layer != 16)
			{
				GameObject faded = new GameObject(spriteRenderer.gameObject.name + " faded");
				faded.layer = 13;
				faded.AddComponent<SpriteRenderer>();
				faded.AddComponent<fadedUnitSprite>();
				faded.transform.parent = spriteRenderer.transform;
				faded.transform.localPosition = Vector2.zero;
				faded.GetComponent<fadedUnitSprite>().parent = spriteRenderer;
				if (spriteRenderer.gameObject == head)
				{
					headFadedSprite = faded.GetComponent<SpriteRenderer>();
				}
			}
		}
	}

	/// <summary>
	/// Restarts the one-second arrow-hit countdown.
	/// </summary>
	public void ArrowHit()
	{
		arrowHitTimer = 1f;
	}

	/// <summary>
	/// Scales drawBody to zero to hide it or to one to show it, but only while jjj stays above
	/// zero. Starting from 100, calls 1 through 99 apply and every later call is ignored.
	/// </summary>
	public void Visible(bool b)
	{
		jjj--;
		if (jjj > 0)
		{
			if (!b)
			{
				drawBody.localScale = Vector3.zero;
			}
			else
			{
				drawBody.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Directions 0 and 1 turn the unit to face up and any other value turns it down. The pose
	/// starts at frame 0 and lasts 0.2 of unit.dt time.
	/// </summary>
	public void Fire(int direction)
	{
		if (direction == 0 || direction == 1)
		{
			self.facingUp = true;
		}
		else
		{
			self.facingUp = false;
		}
		fireDirection = direction;
		fireFrame = 0;
		fireTimer = 0.2f;
	}

	/// <summary>
	/// A timer just below zero makes the next walking step advance the frame and swap sprites at
	/// once, instead of waiting up to runFrameTime.
	/// </summary>
	public void SetRunInstant()
	{
		timer = -0.0001f;
	}
}
