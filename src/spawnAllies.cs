/*
 * Lays out where the party will enter a level and then spawns them there. Awake builds one
 * draggable marker per party member around this object, pulled back from walls, plus a faint dot
 * grid; Start trims the markers and launches WaitForPreparation. That coroutine either spawns at
 * once when the map skips preparation, or runs while the preparations menu is open. During that
 * time it keeps the markers in line with the drafted members, lets the player drag them within
 * zoneRadius, and finally calls SpawnDraft. Each spawn path rebuilds the static followers and
 * followersUnits lists, adding to both in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class spawnAllies : MonoBehaviour
{
	private Transform[] points;

	private preparations_spawnPoint[] spawns;

	/// <summary>
	/// This caps how many party members the save path spawns. Awake sets it to 5, or to 20 on boss
	/// maps, and Start lowers it to the party size when the party is smaller.
	/// </summary>
	private int numAlliesAllowed = 5;

	public bool facingUp = true;

	public bool facingLeft;

	public bool addNewAllies = true;

	public flamChar[] defaultChars;

	public int defaultLevel = 10;

	public float zoneRadius = 64f;

	public static List<man> followers = null;

	public static List<unit> followersUnits;

	public static spawnAllies inst;

	public flamChar[] addTheseCharacters;

	private preparations_spawnPoint hl;

	public bool overrideSpawns;

	public flamChar[] overrideSpawnCharacters;

	private radialReticle rr;

	private GameObject gridObject;

	private int numBlips;

	private float gridAlpha;

	private SpriteRenderer[] gridBlips;

	public static bool spawned;

	/// <summary>
	/// Returns 7 on boss maps and 5 otherwise, without reading the numAlliesAllowed field.
	/// </summary>
	public int NumAlliesAllowed()
	{
		if (mapInfo.inst.isBoss)
		{
			return 7;
		}
		return 5;
	}

	private Vector2 V(float x, float y)
	{
		return new Vector2(x, y);
	}

	private void Awake()
	{
		numAlliesAllowed = 5;
		if (mapInfo.inst.isBoss)
		{
			numAlliesAllowed = 20;
		}
		addTheseCharacters = new flamChar[0];
		Debug.Log("removed 'add these characters' feature");
		spawnAllies.spawned = false;
		// The position is snapped before the markers and grid are laid out, so both are offset
		// from the rounded centre.
		base.transform.position = tools.RoundVector(base.transform.position, 0f);
		base.gameObject.layer = 13;
		inst = this;
		rr = GetComponent<radialReticle>();
		rr.numDots = 20;
		rr.AssignDotHolder();
		rr.dotHolder.SetActive(value: false);
		// Every existing child is hidden; markers created below are parented afterwards and stay
		// active.
		foreach (Transform item in base.transform)
		{
			if (item != base.transform)
			{
				item.gameObject.SetActive(value: false);
			}
		}
		MakeGrid();
		fgm.GetParty();
		// This runs before the arrays are sized, so any default characters it adds to the party
		// also get a marker.
		CheckForMissingCharacters();
		points = new Transform[fgm.GetParty().Length];
		spawns = new preparations_spawnPoint[fgm.GetParty().Length];
		int perRow = Mathf.CeilToInt(Mathf.Sqrt(fgm.GetParty().Length));
		int column = 0;
		int row = 0;
		// Start offsets for up to 13 markers: the centre, then rings 16 and 32 units out; a party
		// larger than 13 reuses these offsets in turn.
		Vector2[] startOffsets = new Vector2[13]
		{
			V(0f, 0f),
			V(16f, 0f),
			V(-16f, 0f),
			V(0f, 16f),
			V(0f, -16f),
			V(16f, 16f),
			V(-16f, 16f),
			V(-16f, -16f),
			V(16f, -16f),
			V(32f, 0f),
			V(-32f, 0f),
			V(0f, 32f),
			V(0f, -32f)
		};
		for (int i = 0; i < fgm.GetParty().Length; i++)
		{
			if (i < fgm.GetParty().Length)
			{
				if (spawns[i] == null)
				{
					spawns[i] = (UnityEngine.Object.Instantiate(Resources.Load("allySpawnPoint")) as GameObject).GetComponent<preparations_spawnPoint>();
					spawns[i].transform.position = base.transform.position;
					// Each marker starts at its offset from the centre. If a wall lies in between,
					// the marker sits 4 units short of the hit point toward the centre: with the
					// centre at (0,0), offset (32,0) and a wall hit at (20,0), it lands at (16,0).
					Vector3 spot = base.transform.position + (Vector3)startOffsets[i % startOffsets.Length];
					RaycastHit2D wallHit = Physics2D.Linecast(base.transform.position, spot, fgm.GetResourcesAbilityPrefabs().fullObstMask);
					if (wallHit.collider != null)
					{
						spot = wallHit.point + ((Vector2)base.transform.position - wallHit.point).normalized * 4f;
					}
					spawns[i].transform.position = spot;
					// initialSpot is where a right-click during preparation puts the marker back.
					spawns[i].initialSpot = spot;
					points[i] = spawns[i].transform;
					points[i].transform.parent = base.transform;
				}
				column++;
				if (column == perRow)
				{
					row++;
					column = 0;
				}
			}
		}
	}

	/// <summary>
	/// Samples a 33 by 33 lattice at 4-unit spacing, spanning 64 units either side of this object.
	/// Only points within 64.2 units of the centre and clear of obstacles within 2 units are kept,
	/// and each kept point gets a blip sprite that starts fully transparent.
	/// </summary>
	private void MakeGrid()
	{
		gridObject = new GameObject("gridObject");
		gridObject.transform.parent = base.transform;
		gridObject.transform.localPosition = new Vector3(0f, 0f, 15f);
		gridBlips = new SpriteRenderer[1024];
		numBlips = 0;
		Sprite sprite = Resources.Load<Sprite>("2blip");
		for (float gridX = 0f; gridX <= 128f; gridX += 4f)
		{
			for (float gridY = 0f; gridY <= 128f; gridY += 4f)
			{
				Vector3 position = gridObject.transform.position + new Vector3(gridX - 64f, gridY - 64f);
				// Vector2.Distance drops z, so the grid's 15-unit depth offset does not count
				// toward the radius.
				float distance = Vector2.Distance(position, base.transform.position);
				if (!(Mathf.Abs(distance) > 64.2f) && !Physics2D.OverlapCircle(position, 2f, abilityPrefabs.inst.obstMask))
				{
					SpriteRenderer spriteRenderer = new GameObject("blip").AddComponent<SpriteRenderer>();
					gridBlips[numBlips] = spriteRenderer;
					numBlips++;
					tools.SetAlpha(spriteRenderer, 0f);
					spriteRenderer.sprite = sprite;
					spriteRenderer.transform.parent = gridObject.transform;
					spriteRenderer.transform.position = position;
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (hl != null && hl.dragging)
		{
			// Alpha rises or falls at 2 per second and is clamped to 0..0.25, so the grid fades
			// fully in or out in an eighth of a second as marker dragging starts or stops.
			gridAlpha += Time.deltaTime * 2f;
		}
		else
		{
			gridAlpha -= Time.deltaTime * 2f;
		}
		if (gridAlpha < 0f)
		{
			gridAlpha = 0f;
		}
		if (gridAlpha > 0.25f)
		{
			gridAlpha = 0.25f;
		}
		foreach (SpriteRenderer blip in gridBlips)
		{
			tools.SetAlpha(blip, gridAlpha);
		}
	}

	private void Start()
	{
		facingUp = false;
		facingLeft = false;
		// A scene named ForestPeaceful is stored as Forest, and the full scene name is recorded as
		// its call string only if none exists yet.
		string text = SceneManager.GetActiveScene().name.Replace("Peaceful", string.Empty);
		fgm.currentlyVisiting = text;
		if (gameSave.GetLevelCallString(text) == null)
		{
			gameSave.SetLevelCallString(text, SceneManager.GetActiveScene().name);
		}
		if (fgm.GetParty().Length < numAlliesAllowed)
		{
			numAlliesAllowed = fgm.GetParty().Length;
			for (int i = numAlliesAllowed; i < spawns.Length; i++)
			{
				if (spawns[i] != null)
				{
					spawns[i].gameObject.SetActive(value: false);
				}
			}
		}
		if (GetComponent<radialReticle>() != null)
		{
			GetComponent<radialReticle>().radius = zoneRadius;
		}
		StartCoroutine(WaitForPreparation());
	}

	/// <summary>
	/// For every default character the caravan lacks, a randomly generated member is added at
	/// defaultLevel.
	/// </summary>
	private void CheckForMissingCharacters()
	{
		for (int i = 0; i < defaultChars.Length; i++)
		{
			if (!fgm.GetCaravan().HasPartyMember(defaultChars[i]))
			{
				man ma = new man();
				ma.level = defaultLevel;
				ma.noName = true;
				ma.GenerateRandom = true;
				ma.currentCharacter = defaultChars[i];
				ma.KickStart();
				fgm.GetCaravan().AddPartyMember(ma);
			}
		}
	}

	private IEnumerator WaitForPreparation()
	{
		// The coroutine resumes one frame later before deciding. With skipPreparation set, the
		// party spawns at once, from overrideSpawnCharacters or from the save.
		yield return true;
		if (mapInfo.inst.skipPreparation)
		{
			if (overrideSpawns)
			{
				SpawnFromOverride();
			}
			else
			{
				SpawnFromSave();
			}
			yield break;
		}
		// While the loading screen or a cutscene is up, markers are matched to the draft every
		// frame but cannot be grabbed.
		while (loadingScreen.LoadingScreenStillUp() || fgm.cutscene)
		{
			CheckMen();
			yield return true;
		}
		yield return true;
		int selectedIndex = -1;
		rr.dotHolder.SetActive(value: true);
		while (preparationsMenu.preparing)
		{
			yield return true;
			CheckMen();
			if (manager.MenuOrCutscene())
			{
				continue;
			}
			Vector2 mousePos = (Vector2)camScript.GetMousePos();
			hl = null;
			float nearestDistance = 10000f;
			// The scan stops at the first missing marker. Each active marker is snapped to whole
			// units, unhighlighted, and pulled back to zoneRadius - 1 if it has strayed outside.
			// The closest marker within 8 units of the mouse becomes the candidate.
			for (int i = 0; i < spawns.Length && spawns.Length > i && !(spawns[i] == null); i++)
			{
				if (!spawns[i].gameObject.activeSelf)
				{
					continue;
				}
				spawns[i].MoveTo(tools.RoundVector(spawns[i].transform.position, 0f));
				spawns[i].hl.enabled = false;
				spawns[i].sel.enabled = false;
				if ((spawns[i].transform.position - base.transform.position).magnitude > zoneRadius)
				{
					spawns[i].MoveTo(base.transform.position + (spawns[i].transform.position - base.transform.position).normalized * (zoneRadius - 1f));
				}
				float magnitude = (mousePos - (Vector2)spawns[i].transform.position).magnitude;
				if (magnitude < 8f && magnitude < nearestDistance)
				{
					nearestDistance = magnitude;
					hl = spawns[i];
					selectedIndex = i;
				}
			}
			// No marker can be grabbed during a cutscene or menu, while the camera pans, or while
			// the pointer is over the GUI.
			if (fgm.CutsceneOrMenu())
			{
				hl = null;
			}
			if (camScript.inst.panning)
			{
				hl = null;
			}
			if (uiCam.overlapGUI)
			{
				hl = null;
			}
			if (!(hl != null))
			{
				continue;
			}
			hl.hl.enabled = true;
			if (FInput.GetMouseButtonDown(0))
			{
				if (selectedIndex != -1)
				{
					// Marker index i matches party index i, so grabbing a marker also selects that
					// member in the party menu.
					partyMenu.inst.SetCurrentlySelected(selectedIndex);
				}
				hl.hl.enabled = false;
				hl.sel.enabled = true;
				hl.dragging = true;
				// The grab offset is kept so the marker does not jump to the cursor; grabbing 3
				// units left of its centre keeps it 3 units right of the pointer.
				Vector2 off = (Vector2)hl.transform.position - mousePos;
				while (FInput.GetMouseButtonDown(0) || FInput.GetMouseButton(0))
				{
					yield return true;
					// Collisions with the other markers are ignored while dragging and restored on
					// release, so the dragged marker can pass over them.
					for (int j = 0; j < spawns.Length; j++)
					{
						Physics2D.IgnoreCollision(hl.col, spawns[j].col);
					}
					mousePos = (Vector2)camScript.GetMousePos();
					// A target inside zoneRadius is taken directly; a target beyond it places the
					// marker on the same ray at zoneRadius - 1.
					if ((mousePos + off - (Vector2)base.transform.position).magnitude < zoneRadius)
					{
						hl.MoveTo(mousePos + off);
					}
					else
					{
						hl.MoveTo((Vector2)base.transform.position + (mousePos + off - (Vector2)base.transform.position).normalized * (zoneRadius - 1f));
					}
					CheckMen();
				}
				for (int k = 0; k < spawns.Length; k++)
				{
					Physics2D.IgnoreCollision(hl.col, spawns[k].col, ignore: false);
				}
				hl.hl.enabled = false;
				hl.sel.enabled = false;
				hl.dragging = false;
			}
			if (FInput.GetMouseButtonDown(1))
			{
				// A right-click returns the highlighted marker to where Awake placed it.
				hl.transform.position = hl.initialSpot;
			}
		}
		// After preparation ends, two more frames pass before units spawn. Leftover markers are
		// then hidden with their spawnPs objects detached, and this object is shrunk to zero scale
		// with its dots hidden.
		yield return true;
		yield return true;
		yield return StartCoroutine(SpawnDraft());
		for (int l = 0; l < numAlliesAllowed && spawns.Length > l && !(spawns[l] == null); l++)
		{
			spawns[l].spawnPs.transform.parent = null;
			spawns[l].gameObject.SetActive(value: false);
		}
		base.transform.localScale = Vector3.zero;
		rr.dotHolder.SetActive(value: false);
	}

	/// <summary>
	/// Returns the marker chosen in the latest preparation frame, or null.
	/// </summary>
	public preparations_spawnPoint Highlightng()
	{
		return hl;
	}

	public static preparations_spawnPoint StaticHighlighting()
	{
		if (inst == null)
		{
			return null;
		}
		return inst.Highlightng();
	}

	/// <summary>
	/// Copies the party menu's draft flags onto markers by shared index: drafted members' markers
	/// are shown and refreshed from that party member, and the rest are hidden. Nothing happens
	/// until both the draft and the menu's character list exist, and the loop stops at the end of
	/// the markers or at the first missing one.
	/// </summary>
	private void CheckMen()
	{
		partyMember[] draft = preparationsMenu.GetDraft();
		if (draft == null)
		{
			return;
		}
		if (partyMenu.inst == null || partyMenu.inst.Chars() == null)
		{
			return;
		}
		for (int i = 0; i < partyMenu.inst.Chars().Length; i++)
		{
			if (i >= spawns.Length || !(spawns[i] != null))
			{
				break;
			}
			partyMenuChar partyMenuChar = partyMenu.inst.Chars()[i];
			if (partyMenuChar.drafted)
			{
				spawns[i].gameObject.SetActive(value: true);
				spawns[i].CheckMan(fgm.GetParty()[i].ToMan());
			}
			else
			{
				spawns[i].gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Defaults are used when there is no game manager or save, or when addNewAllies is set;
	/// otherwise allies come from the save.
	/// </summary>
	private void DoStart()
	{
		if (fgm.inst == null || fgm.inst.currentSave == null || addNewAllies)
		{
			SpawnDefaults();
		}
		else
		{
			SpawnFromSave();
		}
	}

	/// <summary>
	/// Each default character spawns at defaultLevel at the marker of the same index, after that
	/// marker's x and y are rounded with its z kept.
	/// </summary>
	private void SpawnDefaults()
	{
		spawnAllies.spawned = true;
		int numToSpawn = defaultChars.Length;
		if (numToSpawn > numAlliesAllowed)
		{
			numToSpawn = numAlliesAllowed;
		}
		followers = new List<man>();
		followersUnits = new List<unit>();
		for (int i = 0; i < defaultChars.Length; i++)
		{
			points[i].transform.position = tools.RoundVector(points[i].transform.position, points[i].transform.position.z);
			unit item = alliesPresent.SpawnAlly(defaultChars[i], points[i].position, defaultLevel, facingUp, facingLeft);
			followersUnits.Add(item);
			followers.Add(item.repMan);
		}
	}

	/// <summary>
	/// Spawns one party member per marker still active after preparation, 1 unit below it. The
	/// marker's spawnPs and toSpawnTo objects are detached first, so they stay active when the
	/// marker is hidden. Each unit gets a staggered hop from Jumpppp, and player.UpdateFriendlies
	/// runs one frame after all units are placed.
	/// </summary>
	private IEnumerator SpawnDraft()
	{
		spawnAllies.spawned = true;
		partyMember[] pm = preparationsMenu.GetDraft();
		int numChosen = preparationsMenu.inst.pm.GetNumChosen();
		followers = new List<man>();
		followersUnits = new List<unit>();
		int notInParty = 0;
		for (int i = 0; i < spawns.Length; i++)
		{
			if (spawns.Length <= i || !(spawns[i] != null))
			{
				break;
			}
			if (!spawns[i].gameObject.activeSelf)
			{
				continue;
			}
			spawns[i].spawnPs.transform.parent = null;
			spawns[i].gameObject.SetActive(value: false);
			spawns[i].toSpawnTo.transform.parent = null;
			unit allyUnit = alliesPresent.SpawnPartyMember(fgm.GetParty()[i], spawns[i].transform.position + new Vector3(0f, -1f), facingUp, facingLeft, spawns[i].toSpawnTo);
			StartCoroutine(Jumpppp(allyUnit));
			followersUnits.Add(allyUnit);
			followers.Add(allyUnit.repMan);
			spawns[i].toSpawnTo.gameObject.SetActive(value: true);
			notInParty++;
		}
		for (int i = 0; i < spawns.Length; i++)
		{
			spawns[i].gameObject.SetActive(value: false);
		}
		yield return 1;
		player.UpdateFriendlies();
	}

	private IEnumerator Jumpppp(unit u)
	{
		// Waits one frame, then a random 0 to 0.1 s, then applies an upward knock of 90 to 140, so
		// allies hop at slightly different times and heights.
		yield return 1;
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.1f));
		u.SetKnockUpVelocity(90f + UnityEngine.Random.Range(0f, 50f));
	}

	private void SpawnFromSave()
	{
		partyMember[] party = fgm.inst.currentSave.saveCaravan.party;
		int numMissing = addTheseCharacters.Length;
		for (int i = 0; i < addTheseCharacters.Length; i++)
		{
			for (int j = 0; j < party.Length; j++)
			{
				if (party[j].character == addTheseCharacters[i])
				{
					numMissing--;
					break;
				}
			}
		}
		followers = new List<man>();
		followersUnits = new List<unit>();
		int numSpawned = 0;
		// Party members are placed in save order at the marker of the same index, stopping at the
		// first missing marker or at numAlliesAllowed.
		for (int k = 0; k < party.Length; k++)
		{
			if (k >= points.Length || points[k] == null || k >= numAlliesAllowed)
			{
				break;
			}
			unit allyUnit = alliesPresent.SpawnPartyMember(party[k], points[k].transform.position, facingUp, facingLeft);
			followers.Add(allyUnit.repMan);
			followersUnits.Add(allyUnit);
			numSpawned++;
		}
		for (int l = 0; l < spawns.Length; l++)
		{
			spawns[l].gameObject.SetActive(value: false);
		}
	}

	private void SpawnFromOverride()
	{
		followers = new List<man>();
		followersUnits = new List<unit>();
		for (int i = 0; i < overrideSpawnCharacters.Length; i++)
		{
			// Each override character is fetched from the caravan and placed at the marker of the
			// same index.
			unit unit2 = alliesPresent.SpawnPartyMember(fgm.GetCaravan().CallPartyMember(overrideSpawnCharacters[i]), spawns[i].transform.position, facingUp, facingLeft);
			followersUnits.Add(unit2);
			followers.Add(unit2.repMan);
		}
		for (int j = 0; j < spawns.Length; j++)
		{
			spawns[j].gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// An index past the end, or one pointing at a null entry, counts as not dead.
	/// </summary>
	public bool Dead(int i)
	{
		if (i >= followersUnits.Count)
		{
			return false;
		}
		if (followersUnits[i] == null)
		{
			return false;
		}
		return followersUnits[i].dead;
	}

	public void AddToFollowers(unit u)
	{
		followers.Add(u.repMan);
		followersUnits.Add(u);
	}

	/// <summary>
	/// Only followers grows here, not followersUnits, so after this call the same index no longer
	/// names the same ally in both lists.
	/// </summary>
	public void AddToFollowers(man m)
	{
		Debug.LogWarning("Let's not use this, because we need to keep track of units.");
		followers.Add(m);
	}

	/// <summary>
	/// Spawns through alliesPresent and also records the unit on the current instance, so an
	/// instance must exist.
	/// </summary>
	public static unit SpawnAlly(flamChar fc, Vector2 point, int level = 15, bool facingUp = true, bool facingLeft = false, bool addToList = true)
	{
		unit unit2 = alliesPresent.SpawnAlly(fc, point, level, facingUp, facingLeft, addToList);
		inst.AddToFollowers(unit2);
		return unit2;
	}
}
