/*
 * Prepares allies before a match. Characters named in addTheseCharacters are first added to the
 * saved caravan party if absent. A party that fits numAlliesAllowed is spawned straight onto the
 * spawn points. A larger party goes through ChoosingCharacters, where the player swaps which
 * members fill the allowed slots before they are spawned. Both paths rebuild spawnAllies.followers
 * and followersUnits, which the post-battle screen later reads, and the static inst points to the
 * latest instance after Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class prematchSpawner : MonoBehaviour
{
	private void Awake()
	{
		prematchSpawner.inst = this;
	}

	private void Start()
	{
		// Nothing is added or spawned unless a game manager with a loaded save exists.
		if (fgm.inst == null || fgm.inst.currentSave == null)
		{
			return;
		}
		this.AddNewChars();
		if (fgm.inst.currentSave.saveCaravan.party.Length <= this.numAlliesAllowed)
		{
			this.Spawn();
		}
		else
		{
			base.StartCoroutine(this.ChoosingCharacters());
		}
	}

	/// <summary>
	/// Interactive slot picker that holds manager.cannotExecute for the whole choice and 0.5
	/// seconds after it. The first numAlliesAllowed party members fill the preview slots at points.
	/// Clicking a slot opens a row of every party member, and clicking one of those puts that
	/// character in the slot. The loop ends when the begin button is clicked, and each previewed
	/// character is then spawned 4 units below its slot.
	/// </summary>
	public IEnumerator ChoosingCharacters()
	{
		if (manager.inst != null)
		{
			manager.cannotExecute = true;
		}
		int selected = -1;
		// Indexed by party position, which is also the index of the matching choice; true marks
		// members currently placed in a slot.
		bool[] currentlyOut = new bool[fgm.GetParty().Length];
		manDrawer[] previews = new manDrawer[this.numAlliesAllowed];
		manDrawer[] choices = new manDrawer[fgm.inst.currentSave.saveCaravan.party.Length];
		SpriteRenderer[] highlights = new SpriteRenderer[this.numAlliesAllowed];
		GameObject sel = UnityEngine.Object.Instantiate(Resources.Load("cursorSelect")) as GameObject;
		GameObject hl = UnityEngine.Object.Instantiate(Resources.Load("cursorHighlight")) as GameObject;
		GameObject beginButton = UnityEngine.Object.Instantiate(Resources.Load("beginButton")) as GameObject;
		beginButton.transform.position = new Vector3(uiCam.UICam().orthographicSize * 16f / 9f - 25f, -uiCam.UICam().orthographicSize + 6f, 0f);
		beginButton.transform.parent = base.transform;
		GameObject csel = UnityEngine.Object.Instantiate(Resources.Load("cursorSelect")) as GameObject;
		GameObject chl = UnityEngine.Object.Instantiate(Resources.Load("cursorHighlight")) as GameObject;
		GameObject holderFlash = UnityEngine.Object.Instantiate(Resources.Load("2bl")) as GameObject;
		GameObject holder = new GameObject("choiceHolder");
		GameObject choiceTextObject = UnityEngine.Object.Instantiate(Resources.Load("choiceText")) as GameObject;
		TextMesh choiceText = choiceTextObject.GetComponent<TextMesh>();
		choiceText.transform.parent = holder.transform;
		choiceText.transform.localPosition = new Vector3(-12f, 12f);
		holder.layer = 13;
		holderFlash.layer = 13;
		holder.transform.parent = base.transform;
		holder.transform.position = Vector3.zero;
		for (int i = 0; i < this.numAlliesAllowed; i++)
		{
			currentlyOut[i] = true;
			GameObject previewObject = new GameObject("charPreview");
			previews[i] = previewObject.AddComponent<manDrawer>();
			previewObject.transform.parent = base.transform;
			previewObject.transform.position = this.points[i].position;
			previews[i].drawShadow = true;
			previews[i].drawWeapon = true;
			previews[i].SetMan(fgm.inst.currentSave.saveCaravan.party[i].ToMan());
			GameObject highlight = UnityEngine.Object.Instantiate(Resources.Load("charChooseHighlight")) as GameObject;
			highlight.transform.position = previews[i].transform.position + new Vector3(0f, 0f, 2f);
			highlight.GetComponent<SpriteRenderer>().color = manager.GetTeamColor(0, true, false);
			highlights[i] = highlight.GetComponent<SpriteRenderer>();
		}
		for (int j = 0; j < fgm.GetParty().Length; j++)
		{
			GameObject choiceObject = new GameObject("choice");
			choices[j] = choiceObject.AddComponent<manDrawer>();
			choices[j].transform.parent = holder.transform;
			choices[j].gameObject.layer = 13;
			// The choice row is laid out 16 units apart on layer 13 under holder, so moving or
			// hiding holder moves or hides the whole row.
			choices[j].transform.localPosition = new Vector3(16 * j, 0f, 0f);
			choices[j].drawShadow = true;
			choices[j].drawWeapon = true;
			choices[j].SetMan(fgm.GetParty()[j].ToMan());
			GameObject pedestalObject = new GameObject("pedestal");
			SpriteRenderer spriteRenderer = pedestalObject.AddComponent<SpriteRenderer>();
			spriteRenderer.sprite = Resources.Load<Sprite>("char chooser/character_pedestal");
			spriteRenderer.transform.parent = choices[j].transform;
			spriteRenderer.transform.localPosition = new Vector3(0f, -11f, 15f);
			spriteRenderer.gameObject.layer = 13;
		}
		holder.SetActive(false);
		bool go = false;
		sel.SetActive(false);
		hl.SetActive(false);
		while (!go)
		{
			if (beginButton.GetComponent<Collider2D>().OverlapPoint(uiCam.inst.MousePosition()))
			{
				beginButton.GetComponent<spriteState>().SetState(1);
				if (FInput.GetMouseButtonDown(0))
				{
					break;
				}
			}
			else
			{
				beginButton.GetComponent<spriteState>().SetState(0);
			}
			bool overlappingChoiceMenu = false;
			sel.SetActive(selected != -1);
			hl.SetActive(false);
			csel.SetActive(selected != -1);
			chl.SetActive(false);
			// selected is -1 when no slot is picked; the choice row stays hidden then.
			if (selected == -1)
			{
				holder.SetActive(false);
			}
			else
			{
				man man = previews[selected].current;
				choiceText.text = string.Concat(new object[]
				{
					man.currentCharacter,
					"\n LEVEL ",
					man.level,
					"\n ",
					jobNames.JobNameCaps(man.jobType)
				});
				int k;
				for (k = 0; k < choices.Length; k++)
				{
					choices[k].SetOpacity(1f);
					// The current occupant of the selected slot gets the selection cursor. Other
					// members react to the mouse within 12 units, and members not placed in any
					// slot are dimmed to half opacity.
					if (previews[selected].current.currentCharacter == choices[k].current.currentCharacter)
					{
						csel.transform.position = choices[k].transform.position;
					}
					else if (((Vector2)(camScript.GetMousePos() - choices[k].transform.position)).magnitude < 12f)
					{
						chl.transform.position = choices[k].transform.position;
						chl.SetActive(true);
						overlappingChoiceMenu = true;
						man man2 = choices[k].current;
						choiceText.text = string.Concat(new object[]
						{
							man2.currentCharacter,
							"\n LEVEL ",
							man2.level,
							"\n ",
							jobNames.JobNameCaps(man2.jobType)
						});
						// Swaps rather than duplicates. If slots hold A and B, slot 0 is selected
						// and B is clicked, slot 1 receives A and slot 0 receives B. The
						// currentlyOut flags of the clicked member and the slot's old member are
						// exchanged, so clicking an unplaced member marks it placed and the
						// displaced one unplaced.
						if (FInput.GetMouseButtonDown(0))
						{
							flamChar currentCharacter = choices[k].current.currentCharacter;
							flamChar currentCharacter2 = previews[selected].current.currentCharacter;
							int slotMember = -1;
							for (int l = 0; l < fgm.GetParty().Length; l++)
							{
								if (fgm.GetParty()[l].character == previews[selected].current.currentCharacter)
								{
									slotMember = l;
									break;
								}
							}
							bool wasOut = currentlyOut[k];
							currentlyOut[k] = currentlyOut[slotMember];
							currentlyOut[slotMember] = wasOut;
							for (int m = 0; m < previews.Length; m++)
							{
								if (previews[m].current.currentCharacter == currentCharacter)
								{
									previews[m].SetMan(fgm.inst.currentSave.saveCaravan.CallPartyMember(currentCharacter2).ToMan());
									GameObject otherSwitchEffect = UnityEngine.Object.Instantiate(Resources.Load("charSwitch")) as GameObject;
									otherSwitchEffect.transform.position = previews[m].transform.position + new Vector3(0f, -3f, 0f);
									break;
								}
							}
							previews[selected].SetMan(fgm.inst.currentSave.saveCaravan.CallPartyMember(currentCharacter).ToMan());
							GameObject switchEffect = UnityEngine.Object.Instantiate(Resources.Load("charSwitch")) as GameObject;
							switchEffect.transform.position = previews[selected].transform.position + new Vector3(0f, -3f, 0f);
						}
					}
					else if (!currentlyOut[k])
					{
						choices[k].SetOpacity(0.5f);
					}
				}
			}
			// A click away from the choice row clears the selection before the slot loop runs, so
			// the same click on another slot reselects it directly.
			if (FInput.GetMouseButtonDown(0) && !overlappingChoiceMenu)
			{
				selected = -1;
			}
			for (int n = 0; n < this.numAlliesAllowed; n++)
			{
				if (selected == n)
				{
					// Highlights ease toward their target colour at 12 times the frame time: white
					// when selected, a lightened team colour on hover, and the team colour
					// otherwise.
					highlights[n].color = Color.Lerp(highlights[n].color, Color.white, Time.deltaTime * 12f);
					sel.SetActive(true);
					sel.transform.position = previews[n].transform.position;
				}
				else if (((Vector2)(camScript.GetMousePos() - previews[n].transform.position)).magnitude < 12f)
				{
					highlights[n].color = Color.Lerp(highlights[n].color, tools.ColorPow(manager.GetTeamColor(0, true, false), 0.4f), Time.deltaTime * 12f);
					hl.SetActive(true);
					hl.transform.position = previews[n].transform.position;
					if (FInput.GetMouseButtonDown(0) && !overlappingChoiceMenu)
					{
						selected = n;
						holder.transform.position = previews[n].transform.position + new Vector3(16f, 16f);
						holder.SetActive(true);
						holderFlash.SetActive(true);
						holderFlash.GetComponent<anim2D>().Begin();
						// Centres the flash under the row: with 5 members the choices sit at x 0
						// to 64, so the centre is 5 * 16 / 2 - 8 = 32, and the scale spans 8 units
						// per member.
						holderFlash.transform.position = holder.transform.position + new Vector3(fgm.GetParty().Length * 16f / 2f - 8f, -7f, -5f);
						holderFlash.transform.localScale = new Vector3(8f * fgm.GetParty().Length, 13f, 1f);
					}
				}
				else
				{
					highlights[n].color = Color.Lerp(highlights[n].color, manager.GetTeamColor(0, true, false), Time.deltaTime * 12f);
				}
			}
			yield return true;
		}
		holder.SetActive(false);
		spawnAllies.followers = new System.Collections.Generic.List<man>();
		spawnAllies.followersUnits = new System.Collections.Generic.List<unit>();
		// Spawns the characters shown in the previews, not the party order, and replaces each
		// preview and highlight with a switch effect.
		for (int i = 0; i < previews.Length; i++)
		{
			man previewMan = previews[i].current;
			unit unit = alliesPresent.SpawnAlly(previewMan.currentCharacter, previews[i].transform.position + new Vector3(0f, -4f, 0f), previewMan.level, this.facingUp, this.facingLeft, true, null);
			spawnAllies.followers.Add(unit.repMan);
			spawnAllies.followersUnits.Add(unit);
			GameObject switchEffect = UnityEngine.Object.Instantiate(Resources.Load("charSwitch")) as GameObject;
			switchEffect.transform.position = previews[i].transform.position + new Vector3(0f, -4f, 0f);
			UnityEngine.Object.Destroy(previews[i].gameObject);
			UnityEngine.Object.Destroy(highlights[i].gameObject);
		}
		manager.inst.PlanningPhase();
		UnityEngine.Object.Destroy(sel);
		UnityEngine.Object.Destroy(hl);
		UnityEngine.Object.Destroy(beginButton);
		UnityEngine.Object.Destroy(csel);
		UnityEngine.Object.Destroy(chl);
		UnityEngine.Object.Destroy(holderFlash);
		float t = 0.5f;
		while (t > 0f)
		{
			t -= Time.deltaTime;
			yield return true;
		}
		manager.cannotExecute = false;
		yield break;
	}

	/// <summary>
	/// For each listed character not found in the caravan party, creates a randomly generated
	/// unnamed man at defaultLevel and adds it.
	/// </summary>
	private void AddNewChars()
	{
		for (int i = 0; i < this.addTheseCharacters.Length; i++)
		{
			if (fgm.inst.currentSave.saveCaravan.CallPartyMember(this.addTheseCharacters[i]) == null)
			{
				man man = new man();
				man.level = this.defaultLevel;
				man.noName = true;
				man.GenerateRandom = true;
				man.currentCharacter = this.addTheseCharacters[i];
				man.KickStart();
				fgm.inst.currentSave.saveCaravan.AddPartyMember(man);
			}
		}
	}

	/// <summary>
	/// Spawns every party member at the spawn point with the same index, 4 units lower, and
	/// rebuilds the spawnAllies lists.
	/// </summary>
	private void Spawn()
	{
		spawnAllies.followers = new System.Collections.Generic.List<man>();
		spawnAllies.followersUnits = new System.Collections.Generic.List<unit>();
		for (int i = 0; i < fgm.GetParty().Length; i++)
		{
			man man = fgm.GetParty()[i].ToMan();
			unit unit = alliesPresent.SpawnAlly(man.currentCharacter, this.points[i].position + new Vector3(0f, -4f, 0f), man.level, this.facingUp, this.facingLeft, true, null);
			spawnAllies.followers.Add(unit.repMan);
			spawnAllies.followersUnits.Add(unit);
		}
		this.finished = true;
	}

	private void Update()
	{
	}

	public static prematchSpawner inst;

	/// <summary>
	/// One position per ally slot, used by both the direct spawn and the picker previews.
	/// </summary>
	public Transform[] points;

	/// <summary>
	/// Slot count; a party larger than this triggers the picker.
	/// </summary>
	public int numAlliesAllowed = 7;

	public bool facingUp = true;

	public bool facingLeft;

	public flamChar[] addTheseCharacters;

	public int defaultLevel = 10;

	private bool finished;

	public man[] followers;
}
