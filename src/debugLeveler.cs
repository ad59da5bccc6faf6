/*
 * Debug panel, toggled by holding Win and pressing Up, listing each party member as a clickable
 * button plus one button that adds a level 10 member from toAdd. Clicking a member rebuilds them
 * as a temporary man, runs LevelUp and writes the stats back to the caravan. Every change rebuilds
 * the buttons through Refresh.
 */
using System;
using UnityEngine;

public class debugLeveler : MonoBehaviour
{
	private void Awake()
	{
		// Refresh fills one slot per party member, so the party size must stay within ten.
		this.buttons = new TextMesh[10];
	}

	private void Start()
	{
		this.Refresh();
	}

	public void Refresh()
	{
		// Uses the previous numButtons to destroy the old buttons before it is reset to the new
		// party size.
		for (int i = 0; i < this.numButtons; i++)
		{
			UnityEngine.Object.Destroy(this.buttons[i].gameObject);
		}
		partyMember[] party = fgm.inst.currentSave.saveCaravan.party;
		this.numButtons = party.Length;
		for (int j = 0; j < this.numButtons; j++)
		{
			this.buttons[j] = (UnityEngine.Object.Instantiate(Resources.Load("debugLevelerButton")) as GameObject).GetComponent<TextMesh>();
			this.buttons[j].transform.parent = base.transform;
			// Buttons stack downward 15 units apart from (-219, 110), so the third (j = 2) sits at
			// y 80.
			this.buttons[j].transform.localPosition = new Vector3(-219f, 110f, 40f) + new Vector3(0f, -15f, 0f) * (float)j;
		}
		// The next character offered comes from toAdd at the current party size, so a party of 3
		// offers toAdd[3].
		this.addIndex = party.Length;
	}

	private void Update()
	{
		if (Input.GetButton("Win") && Input.GetButtonDown("Up"))
		{
			debugLeveler.active = !debugLeveler.active;
		}
		if (!debugLeveler.active)
		{
			base.transform.localScale = Vector3.zero;
			return;
		}
		base.transform.localScale = Vector3.one;
		// Once the party size reaches toAdd's length the add button is blanked.
		if (this.addIndex < this.toAdd.Length)
		{
			this.addButton.text = "ADD " + this.toAdd[this.addIndex].ToString();
			if (this.addButton.GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(FInput.mousePosition)))
			{
				this.addButton.text = "[ADD " + this.toAdd[this.addIndex].ToString() + "]";
				if (FInput.GetMouseButtonDown(0))
				{
					man man = new man();
					man.level = 10;
					man.noName = true;
					man.GenerateRandom = true;
					man.currentCharacter = this.toAdd[this.addIndex];
					this.addIndex++;
					man.KickStart();
					fgm.inst.currentSave.saveCaravan.AddPartyMember(man);
					// Returning right after Refresh skips the member loop for this frame, since
					// the buttons were just rebuilt.
					this.Refresh();
					return;
				}
			}
		}
		else
		{
			this.addButton.text = string.Empty;
		}
		partyMember[] party = fgm.inst.currentSave.saveCaravan.party;
		for (int i = 0; i < this.numButtons; i++)
		{
			this.buttons[i].text = party[i].character.ToString() + " " + party[i].level.ToString();
			if (this.buttons[i].GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(FInput.mousePosition)))
			{
				this.buttons[i].text = "[" + party[i].character.ToString() + " " + party[i].level.ToString() + "]";
				if (FInput.GetMouseButtonDown(0))
				{
					// Builds a temporary man with the member's level, character and stats, runs
					// LevelUp on it, then folds the result back in through IncorporateAllyStats.
					man man2 = new man();
					man2.level = party[i].level;
					man2.noName = true;
					man2.GenerateRandom = true;
					man2.currentCharacter = party[i].character;
					man2.KickStart();
					man2.SetStats(party[i].level, party[i].experience, party[i].vitality, party[i].strength, party[i].defense, party[i].speed, party[i].range);
					man2.LevelUp();
					soundPlayer.PlaySound(26);
					fgm.inst.currentSave.saveCaravan.IncorporateAllyStats(man2);
					this.Refresh();
				}
			}
		}
	}

	public flamChar[] toAdd;

	private int addIndex;

	private TextMesh[] buttons;

	private int numButtons;

	public TextMesh addButton;

	public static bool active = false;
}
