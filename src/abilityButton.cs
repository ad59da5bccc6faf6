/*
 * Drives one ability slot button on an info card. Each frame it reads the card's unit and the
 * ability at powerIndex, then picks one of three modes: interactive, display-only or hidden. In
 * interactive mode a click toggles the ability, starts aiming it or switches its firing mode.
 * Update chooses the mode and resets renderers and text; LateUpdate then sets the art's alpha and
 * cooldown text, overriding whatever art color Update chose. The cooldown string written in
 * LateUpdate is copied onto the TextMeshes under text by the next Update, which then clears the
 * main text again. A static registry lets SetButtonsActive show or hide every registered button
 * together.
 */
using UnityEngine;

public class abilityButton : MonoBehaviour
{
	/// <summary>
	/// Shared registry filled by Start and holding up to 30 buttons; Awake clears it so that the
	/// Start calls that follow can refill it.
	/// </summary>
	public static abilityButton[] allButtons = null;

	public int powerIndex;

	public Sprite[] activeAnim;

	public Sprite def;

	public Sprite lit;

	private SpriteRenderer sr;

	private SpriteRenderer art;

	private infoCard parent;

	public TextMesh text;

	public Sprite[] arts;

	/// <summary>
	/// Count of filled entries in allButtons; SetButtonsActive only walks indices below it.
	/// </summary>
	public static int numButtons = 0;

	private int activeFrame;

	private float timer;

	private bool active = true;

	public GameObject canMoveAfter;

	public GameObject canAbilityAfter;

	private SpriteRenderer typeIndicator;

	private Sprite atk;

	private Sprite grd;

	private Sprite hea;

	private Vector3 regScale = Vector3.one;

	/// <summary>
	/// Last text value copied out by SetAllTexts, so the copy runs only when text.text differs from
	/// the previous frame.
	/// </summary>
	private string f = "qweqw";

	private void Awake()
	{
		regScale = base.transform.localScale;
		allButtons = null;
		numButtons = 0;
		parent = base.transform.parent.GetComponent<infoCard>();
		sr = GetComponent<SpriteRenderer>();
		art = base.transform.Find("buttonArt").GetComponent<SpriteRenderer>();
		text.text = string.Empty;
		// The type indicator is built in code as a child on the same layer, offset up and right at
		// half scale; VisualUpdate picks its attack, guard or heal icon.
		typeIndicator = new GameObject("indic").AddComponent<SpriteRenderer>();
		typeIndicator.gameObject.layer = base.gameObject.layer;
		typeIndicator.transform.parent = base.transform;
		typeIndicator.transform.localPosition = new Vector3(3f, 3f, -5f);
		typeIndicator.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		atk = Resources.Load<Sprite>("attackIcon");
		grd = Resources.Load<Sprite>("guardIcon");
		hea = Resources.Load<Sprite>("healIcon");
	}

	private void Start()
	{
		if (allButtons == null)
		{
			allButtons = new abilityButton[30];
		}
		allButtons[numButtons] = this;
		numButtons++;
	}

	public static void SetButtonsActive(bool b)
	{
		for (int i = 0; i < numButtons; i++)
		{
			allButtons[i].gameObject.SetActive(b);
		}
	}

	private void SetAllTexts()
	{
		// GetComponentsInChildren also returns the TextMesh on text's own object, so that one
		// receives f as well as its children.
		foreach (TextMesh textMesh in text.GetComponentsInChildren<TextMesh>())
		{
			textMesh.text = f;
		}
	}

	private void SetExtraIcons()
	{
		// No unit or an empty slot hides both after-use icons.
		if (parent.u == null || parent.u.powers[powerIndex] == null)
		{
			canMoveAfter.SetActive(value: false);
			canAbilityAfter.SetActive(value: false);
			return;
		}
		ability ability = parent.u.powers[powerIndex];
		// The move icon shows when the ability does not spend the move; the other shows when
		// another ability may follow it.
		canMoveAfter.SetActive(!ability.expendsMove);
		canAbilityAfter.SetActive(ability.canUseAbilityAfterward);
	}

	private void Update()
	{
		if (f != text.text)
		{
			f = text.text;
			SetAllTexts();
		}
		// Runs before the renderers are reset below, so the indicator follows what the previous
		// frame's branch decided for the art.
		typeIndicator.GetComponent<Renderer>().enabled = art.GetComponent<Renderer>().enabled;
		text.text = string.Empty;
		GetComponent<Renderer>().enabled = true;
		art.GetComponent<Renderer>().enabled = true;
		SetExtraIcons();
		// Interactive mode needs a live player, a displayed card, zero cooldown, a unit that has
		// not used an ability and a filled slot; otherwise a filled slot with a non-negative code
		// is drawn display-only, and anything else is hidden.
		if (active && player.inst != null && parent.display && parent.u != null && parent.u.cooldowns[powerIndex] <= 0 && !parent.u.usedAbility && parent.u.powers[powerIndex] != null)
		{
			DoUpdate();
		}
		else if (active && parent.u != null && parent.u.powers != null && parent.u.powers.Length > powerIndex && parent.u.powers[powerIndex] != null && parent.u.powers[powerIndex].code >= 0)
		{
			VisualUpdate();
		}
		else
		{
			GetComponent<Renderer>().enabled = false;
			art.GetComponent<Renderer>().enabled = false;
		}
		// Extra hide after the branches above, for a unit whose powers array is missing or whose
		// slot is empty.
		if (parent != null && parent.u != null && (parent.u.powers == null || parent.u.powers[powerIndex] == null))
		{
			GetComponent<Renderer>().enabled = false;
			art.GetComponent<Renderer>().enabled = false;
		}
		// Holding UnitInfo collapses the button to zero scale; releasing it restores the scale
		// captured in Awake.
		if (Input.GetButton("UnitInfo"))
		{
			base.transform.localScale = Vector3.zero;
		}
		else
		{
			base.transform.localScale = regScale;
		}
	}

	private bool ShouldDisplay(unit u, int index)
	{
		// Units of another team always count as displayable; own units do not while the ability is
		// queued, an ability was used, or the buffer timer still runs.
		if (u.team != player.Team())
		{
			return true;
		}
		if (!u.powers[index].queued && !u.usedAbility && u.abilityBufferTimer <= 0f)
		{
			return true;
		}
		return false;
	}

	private void LateUpdate()
	{
		if (parent.u != null)
		{
			// Cooldown wins: the art goes to half alpha with the remaining count as text, so a
			// cooldown of 2 shows 2; a usable, displayable ability gets full alpha, and anything
			// else 0.25.
			if (parent.u.cooldowns[powerIndex] > 0)
			{
				art.color = new Color(1f, 1f, 1f, 0.5f);
				text.text = parent.u.cooldowns[powerIndex].ToString();
			}
			else if (parent.u.powers[powerIndex] != null && parent.u.powers[powerIndex].enabled && ShouldDisplay(parent.u, powerIndex))
			{
				art.color = Color.white;
			}
			else
			{
				art.color = new Color(1f, 1f, 1f, 0.25f);
			}
			if (parent.u.powers[powerIndex] == null)
			{
				text.text = string.Empty;
			}
		}
		else
		{
			art.color = Color.white;
		}
	}

	private void DoUpdate()
	{
		if (parent.u.usedAbility)
		{
			return;
		}
		unit u = parent.u;
		Input.simulateMouseWithTouches = true;
		if (parent == null || parent.u == null || parent.u.powers == null || parent.u.powers[powerIndex] == null)
		{
			return;
		}
		art.sprite = Resources.Load<Sprite>("abilityArt/16/" + parent.u.powers[powerIndex].name);
		if (parent.u.powers[powerIndex].enabled && !parent.u.powers[powerIndex].queued && !parent.u.usedAbility)
		{
			art.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			art.color = new Color(1f, 1f, 1f, 0.5f);
		}
		// Active state means this ability is being aimed, or it is a toggle that is currently on;
		// the button then plays activeAnim instead of the def and lit sprites.
		if (parent.u.aimingPower == parent.u.powers[powerIndex] || (parent.u.powers[powerIndex].toggled && parent.u.powers[powerIndex].active))
		{
			ability ability = parent.u.powers[powerIndex];
			timer -= unit.dt();
			text.text = string.Empty;
			if (timer < 0f)
			{
				// A new frame every 0.033 of unit time; activeFrame wraps to 0, so with 4 frames
				// it cycles 0, 1, 2, 3, 0.
				timer = 0.033f;
				activeFrame++;
				if (activeFrame >= activeAnim.Length)
				{
					activeFrame = 0;
				}
				sr.sprite = activeAnim[activeFrame];
			}
			if (GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition)))
			{
				Debug.Log("aa");
				uiCam.overlapGUI = true;
				// Clicking while disabled, cooling down or buffered only plays the deny sound on
				// release.
				if (!u.powers[powerIndex].enabled || u.cooldowns[powerIndex] > 0 || u.abilityBufferTimer > 0f)
				{
					if (FInput.GetMouseButtonUp(0))
					{
						soundPlayer.PlayFromResources("sounds/deny");
					}
				}
				else
				{
					Debug.Log("aa2");
					parent.smo.abilityMouseOver = this;
					if (FInput.GetMouseButtonUp(0) && u != null)
					{
						// Aiming at a different power is cancelled first; a second click on the
						// power already being aimed switches its firing mode instead of aiming
						// again.
						if (u.aimingPower != u.powers[powerIndex])
						{
							u.CancelAim();
						}
						if (u.powers[powerIndex].toggled)
						{
							u.powers[powerIndex].Toggle();
						}
						else if (u.aimingPower == u.powers[powerIndex])
						{
							u.aimingPower.SwitchFiringMode();
						}
						else
						{
							u.aimingPower = u.powers[powerIndex];
						}
					}
				}
			}
			return;
		}
		text.text = string.Empty;
		sr.sprite = def;
		// Idle path: hovering shows the lit sprite and claims the pointer through
		// uiCam.overlapGUI; releasing denies a disabled ability, flips a toggle, or starts aiming.
		if (GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition)))
		{
			sr.sprite = lit;
			uiCam.overlapGUI = true;
			parent.smo.abilityMouseOver = this;
			if (FInput.GetMouseButtonUp(0))
			{
				if (u.aimingPower != u.powers[powerIndex])
				{
					u.CancelAim();
				}
				if (!parent.u.powers[powerIndex].enabled)
				{
					soundPlayer.PlayFromResources("sounds/deny");
				}
				else if (parent.u.powers[powerIndex].toggled)
				{
					parent.u.powers[powerIndex].Toggle();
				}
				else
				{
					parent.u.aimingPower = parent.u.powers[powerIndex];
				}
			}
		}
	}

	private void VisualUpdate()
	{
		// With no art registered for the ability's code, the whole button is hidden, including its
		// text and type indicator.
		if (abilityPrefabs.inst.arts[parent.u.powers[powerIndex].code] == null)
		{
			art.GetComponent<Renderer>().enabled = false;
			sr.GetComponent<Renderer>().enabled = false;
			text.text = string.Empty;
			typeIndicator.GetComponent<Renderer>().enabled = false;
			return;
		}
		if (parent.u.powers[powerIndex].enabled && !parent.u.powers[powerIndex].queued && !parent.u.usedAbility)
		{
			art.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			art.color = new Color(1f, 1f, 1f, 0.5f);
		}
		ability ability = parent.u.powers[powerIndex];
		// Guard takes precedence over heal; anything else shows the attack icon.
		if (ability.guard)
		{
			typeIndicator.sprite = grd;
		}
		else if (ability.isHeal)
		{
			typeIndicator.sprite = hea;
		}
		else
		{
			typeIndicator.sprite = atk;
		}
		Input.simulateMouseWithTouches = true;
		art.sprite = Resources.Load<Sprite>("abilityArt/16/" + parent.u.powers[powerIndex].name.ToLower());
		// Display-only mode animates more slowly, one frame per 0.08, and takes no clicks;
		// hovering only lights the sprite and registers the mouse-over.
		if (parent.u.aimingPower == parent.u.powers[powerIndex])
		{
			timer -= unit.dt();
			if (timer < 0f)
			{
				timer = 0.08f;
				activeFrame++;
				if (activeFrame >= activeAnim.Length)
				{
					activeFrame = 0;
				}
				sr.sprite = activeAnim[activeFrame];
			}
			return;
		}
		sr.sprite = def;
		if (GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition)))
		{
			sr.sprite = lit;
			parent.smo.abilityMouseOver = this;
			uiCam.overlapGUI = true;
		}
	}

	/// <summary>
	/// Reads the slot from the card's current unit on each call.
	/// </summary>
	public ability GetAbility()
	{
		return parent.u.powers[powerIndex];
	}
}
