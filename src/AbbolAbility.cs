/*
 * A single ability slot shows a totem power's icon and name and slides out when hovered. When the
 * player presses it and either pulls it far enough left or a child button reports click-off, it
 * spawns an AbbolAbilityPlacer holding the power and a reference back to this slot, then hides.
 * The placer increments usesSoFar, and once that reaches totalUses, Update keeps the slot hidden.
 * Update moves between idle, pulling and placing states, and calls PullUpdate only while pulling.
 */
using System;
using UnityEngine;

public class AbbolAbility : MonoBehaviour
{
	private Collider2D col;

	private Vector3 home;

	private Vector3 hide;

	public SpriteRenderer highlight;

	public string power = string.Empty;

	public bool available = true;

	public TextMesh nameText;

	public SpriteRenderer icon;

	public int totalUses = 1;

	public int usesSoFar;

	private bool pulling;

	private Vector3 pull_homeMP;

	private bool placing;

	public void Refresh()
	{
		// An empty power hides the slot and skips loading; Update also keeps such a slot hidden.
		if (this.power.Length < 1)
		{
			base.transform.localPosition = this.hide;
			return;
		}
		Sprite sprite = Resources.Load<Sprite>("Totem Powers/" + this.power.ToLower());
		this.icon.sprite = sprite;
		this.nameText.text = this.power;
		// Defaults to one use unless GetTotemPower finds a power, whose usesPerBattle then
		// applies.
		this.totalUses = 1;
		TotemPower totemPower = TotemPower.GetTotemPower(this.power);
		if (totemPower != null)
		{
			this.totalUses = totemPower.usesPerBattle;
		}
	}

	private void Awake()
	{
		this.col = base.GetComponentInChildren<Collider2D>();
		this.home = base.transform.localPosition;
		// Hidden spot is 100 units right of the position set in the scene.
		this.hide = base.transform.localPosition + new Vector3(100f, 0f, 0f);
		base.transform.localPosition = this.hide;
		this.usesSoFar = 0;
	}

	private void PullUpdate()
	{
		Vector3 mousePosition = uiCam.GetMousePosition();
		foreach (menuButton menuButton in base.GetComponentsInChildren<menuButton>())
		{
			if (menuButton.ClickOff())
			{
				this.StartPlace();
				return;
			}
		}
		// Letting go of the button before the pull threshold cancels the pull without placing
		// anything.
		if (!FInput.GetMouseButton(0) && !FInput.GetMouseButtonDown(0) && !FInput.GetMouseButtonUp(0))
		{
			this.pulling = false;
			this.placing = false;
			return;
		}
		if (!this.available)
		{
			this.pulling = false;
			this.placing = false;
			return;
		}
		// Only leftward drag counts; rightward movement is clamped to zero.
		float pull = mousePosition.x - this.pull_homeMP.x;
		if (pull > 0f)
		{
			pull = 0f;
		}
		// The squared term is positive, so it is added to a negative pull: a 20-unit drag gives
		// -20+1.44=-18.56, while a 50-unit drag gives -50+9=-41, which passes the -40 threshold
		// below and starts placement.
		float speedUp = pull * 0.06f * (pull * 0.06f);
		pull += speedUp;
		if (pull < -40f || base.GetComponentInChildren<menuButton>().ClickOff())
		{
			this.StartPlace();
			return;
		}
		// The slot follows the drag with the same 4-unit leftward offset used for hover.
		Vector3 target = this.home + new Vector3(-4f + pull, 0f, 0f);
		base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, target, Time.deltaTime * 20f);
	}

	private void StartPlace()
	{
		this.placing = true;
		this.pulling = false;
		// The placer spawns at the slot's position and gets this slot as parent so it can count
		// the use when dropped.
		GameObject placer = tools.CreateFromResources("AbbolAbilityPlacer");
		placer.transform.position = base.transform.position;
		placer.GetComponent<AbbolAbilityPlacer>().power = this.power;
		placer.GetComponent<AbbolAbilityPlacer>().parent = this;
		// On click-off the placer drops on the next press instead of on release, since the button
		// is already up.
		if (base.GetComponentInChildren<menuButton>().ClickOff())
		{
			placer.GetComponent<AbbolAbilityPlacer>().onClickOff = false;
		}
		soundPlayer.PlayFromResources("sounds/power01", 0.5f, 1f);
		base.transform.localPosition = this.hide;
	}

	private void Update()
	{
		// The slot is hidden while totems are disabled on the map, the power is empty or used up,
		// the icon failed to load, or the player has anything selected or highlighted.
		if ((mapInfo.inst != null && mapInfo.inst.noTotems) || this.power == null || this.power.Length < 1 || this.power == string.Empty || this.usesSoFar >= this.totalUses || this.icon.sprite == null || player.inst.selected != null || player.inst.highlighting != null || player.inst.enemySelected != null)
		{
			base.transform.localPosition = this.hide;
			return;
		}
		this.highlight.enabled = true;
		if (this.pulling)
		{
			this.PullUpdate();
		}
		else if (this.placing)
		{
			// While placing and the button is still held, the slot stays where StartPlace left it;
			// the first frame after release clears placing and continues.
			if (!FInput.GetMouseButton(0))
			{
				this.placing = false;
			}
			else
			{
				return;
			}
		}
		bool highlighted = false;
		this.available = (manager.GetCurrentState() == 0);
		bool mouseOver = this.col.OverlapPoint(uiCam.GetMousePosition());
		Vector3 target = this.home;
		// Hover and pulling are possible only in state 0 while no placer is being dragged.
		if (this.available && AbbolAbilityPlacer.dragged == null)
		{
			if (mouseOver)
			{
				highlighted = true;
				target = this.home + new Vector3(-4f, 0f, 0f);
				if (FInput.GetMouseButtonDown(0))
				{
					this.pulling = true;
					// The press position is the origin that PullUpdate measures the drag from.
					this.pull_homeMP = uiCam.GetMousePosition();
				}
			}
			else
			{
				highlighted = false;
				target = this.home;
			}
		}
		else
		{
			highlighted = false;
			this.pulling = false;
			target = this.hide;
		}
		// While pulling, PullUpdate sets the position, so this easing is skipped.
		if (!this.pulling)
		{
			base.transform.localPosition = Vector3.Lerp(base.transform.localPosition, target, Time.deltaTime * 5f);
		}
		if (highlighted)
		{
			// The highlight rises quickly to full alpha when hovered and fades more slowly to 0.4
			// otherwise.
			tools.MoveAlphaTo(this.highlight, 1f, Time.deltaTime * 14f);
		}
		else
		{
			tools.MoveAlphaTo(this.highlight, 0.4f, Time.deltaTime * 6f);
		}
	}
}
