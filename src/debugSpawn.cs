/*
 * Debug panel toggled by Win plus Fire1 that lets the mouse spawn units or kill the highlighted
 * one, and cycle the job, level, team and item used. Each active frame UpdatePartOne draws the
 * panel, handles its clicks and marks the GUI as overlapped when the cursor is over it.
 * SpawnUpdate then acts on the battlefield only when no GUI is under the cursor and the manager
 * state is 0. Spawning and deleting are exclusive modes switched by two toggle sprites.
 */
using UnityEngine;

public class debugSpawn : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		// The panel collider follows active before the toggle check, so a change shows on the next
		// frame.
		this.totalCollider.gameObject.SetActive(this.active);
		if (Input.GetButton("Win") && Input.GetButtonDown("Fire1"))
		{
			this.active = !this.active;
		}
		if (!this.active)
		{
			return;
		}
		this.UpdatePartOne();
		// UpdatePartOne runs first because it can set uiCam.overlapGUI, which keeps a click on the
		// panel from also spawning.
		if (!uiCam.overlapGUI && manager.inst.currentState == 0)
		{
			this.SpawnUpdate();
		}
	}

	private void SpawnUpdate()
	{
		Vector2 v = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		if (this.spawning)
		{
			if (FInput.GetMouseButtonDown(0))
			{
				player.PermitClick();
				// Spawns with the chosen job, level and team, passing -1, null or None for every
				// other option.
				unit unit = spawnTool.SpawnUnit(v, this.jobs[this.jobIndex], this.levels[this.levelIndex], this.teams[this.teamIndex], -1, -1f, -1f, null, null, null, -1, flamChar.None);
				// Units on any team other than 0 also get a gruntAI component.
				if (this.teams[this.teamIndex] != 0)
				{
					unit.gameObject.AddComponent<gruntAI>();
					return;
				}
			}
		}
		else if (this.deleting && FInput.GetMouseButtonDown(0) && player.inst.highlighting != null)
		{
			player.PermitClick();
			// Deleting is done as 10000 damage to the highlighted unit.
			player.inst.highlighting.Damage(10000, null, default(Vector2), false);
		}
	}

	private void UpdatePartOne()
	{
		// Anchors the panel once, on the first active frame, at the screen's top-left corner in UI
		// camera space.
		if (!this.b)
		{
			base.transform.position = tools.RoundVector(uiCam.UICam().ScreenToWorldPoint(new Vector2(0f, (float)Screen.height)), 0f);
			this.b = true;
		}
		Vector2 v = uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition);
		if (this.totalCollider.OverlapPoint(v))
		{
			uiCam.overlapGUI = true;
		}
		// Each toggle shows full white when on or hovered and half transparent otherwise; clicking
		// an off toggle turns it on and the other off, clicking an on toggle just turns it off.
		if (this.spawning)
		{
			this.spawnToggle.color = Color.white;
			this.spawnToggle.sprite = this.spawn1;
			if (this.spawnToggle.GetComponent<Collider2D>().OverlapPoint(v) && FInput.GetMouseButtonDown(0))
			{
				this.spawning = false;
			}
		}
		else
		{
			this.spawnToggle.sprite = this.spawn0;
			if (this.spawnToggle.GetComponent<Collider2D>().OverlapPoint(v))
			{
				this.spawnToggle.color = Color.white;
				if (FInput.GetMouseButtonDown(0))
				{
					this.spawning = true;
					this.deleting = false;
				}
			}
			else
			{
				this.spawnToggle.color = new Color(1f, 1f, 1f, 0.5f);
			}
		}
		if (this.deleting)
		{
			this.delToggle.color = Color.white;
			this.delToggle.sprite = this.del1;
			if (this.delToggle.GetComponent<Collider2D>().OverlapPoint(v) && FInput.GetMouseButtonDown(0))
			{
				this.deleting = false;
			}
		}
		else
		{
			this.delToggle.sprite = this.del0;
			if (this.delToggle.GetComponent<Collider2D>().OverlapPoint(v))
			{
				this.delToggle.color = Color.white;
				if (FInput.GetMouseButtonDown(0))
				{
					this.spawning = false;
					this.deleting = true;
				}
			}
			else
			{
				this.delToggle.color = new Color(1f, 1f, 1f, 0.5f);
			}
		}
		this.job.text = jobNames.JobNameCaps(this.jobs[this.jobIndex]);
		this.level.text = "LEVEL " + this.levels[this.levelIndex];
		this.teamColor.color = manager.GetTeamColor(this.teams[this.teamIndex], true, false);
		this.team.text = "TEAM";
		this.job.color = this.regColor;
		this.level.color = this.regColor;
		this.team.color = this.regColor;
		// Only one of the three labels is handled per frame; a click advances its index and wraps
		// to 0 past the end, so with three teams index 2 goes back to 0.
		if (this.job.GetComponent<Collider2D>().OverlapPoint(v))
		{
			this.job.color = this.highlightColor;
			if (FInput.GetMouseButtonDown(0))
			{
				this.jobIndex++;
				if (this.jobIndex >= this.jobs.Length)
				{
					this.jobIndex = 0;
				}
			}
		}
		else if (this.level.GetComponent<Collider2D>().OverlapPoint(v))
		{
			this.level.color = this.highlightColor;
			if (FInput.GetMouseButtonDown(0))
			{
				this.levelIndex++;
				if (this.levelIndex >= this.levels.Length)
				{
					this.levelIndex = 0;
				}
			}
		}
		else if (this.team.GetComponent<Collider2D>().OverlapPoint(v))
		{
			this.team.color = this.highlightColor;
			if (FInput.GetMouseButtonDown(0))
			{
				this.teamIndex++;
				if (this.teamIndex >= this.teams.Length)
				{
					this.teamIndex = 0;
				}
			}
		}
		// Equipping needs a selected unit: the item button is hidden otherwise, and items
		// GetBattleEquipable returns as null are ignored.
		if (player.inst.selected != null)
		{
			this.itemSpawn.enabled = true;
			if (this.itemSpawn.GetComponent<Collider2D>().OverlapPoint(v) && FInput.GetMouseButtonDown(0))
			{
				battleEquipable battleEquipable = getBattleEquipable.GetBattleEquipable(this.items[this.itemIndex]);
				if (battleEquipable != null)
				{
					player.inst.selected.Equip(battleEquipable, false);
				}
			}
		}
		else
		{
			this.itemSpawn.enabled = false;
		}
		// The item name cycles on click even when no unit is selected.
		if (this.itemName.GetComponent<Collider2D>().OverlapPoint(v) && FInput.GetMouseButtonDown(0))
		{
			this.itemIndex++;
			if (this.itemIndex >= this.items.Length)
			{
				this.itemIndex = 0;
			}
		}
		this.itemName.text = this.items[this.itemIndex];
	}

	public Color highlightColor;

	public Color regColor;

	public Collider2D totalCollider;

	public TextMesh job;

	public TextMesh level;

	public TextMesh team;

	public SpriteRenderer teamColor;

	public SpriteRenderer spawnToggle;

	public SpriteRenderer delToggle;

	public Sprite spawn0;

	public Sprite spawn1;

	public Sprite del0;

	public Sprite del1;

	public fjob[] jobs;

	public int[] levels;

	public int[] teams;

	private int jobIndex;

	private int levelIndex;

	private int teamIndex;

	private bool spawning;

	private bool deleting;

	public SpriteRenderer itemSpawn;

	public TextMesh itemName;

	public string[] items;

	private int itemIndex;

	private bool b;

	private bool active;
}
