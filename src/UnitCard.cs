/*
 * Slides a unit card in for the unit in the static CURRENT and out when CURRENT is cleared,
 * filling in the name, portrait and team colour on each change. Update compares CURRENT with
 * prevCurrent to decide when to call Refresh. CURRENT is forced to null outside manager state 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCard : MonoBehaviour {

	Vector3 home, hide;

	public static unit CURRENT = null;
	static unit prevCurrent;


	public manDrawer drawer;

	public TextMesh name;

	public Color allyCol, friendCol, enemyCol, recruitableCol;

	public List<SpriteRenderer> toColor;

	public dialogue_speaker speaker;
	public SpriteRenderer enemySprite;

	// Use this for initialization
	void Start () {
		home=transform.localPosition;
		// When hidden, the card rests 250 units to the right of its editor position, and it starts
		// there.
		hide=transform.localPosition+new Vector3(250, 0, 0);
		transform.localPosition=hide;

		prevCurrent=null;
		CURRENT=null;
	}
	
	// Update is called once per frame
	void Update () {
		// erase CURRENT if we aren't in the default "player's turn" manager state
		if (manager.GetCurrentState() != 0) {
			CURRENT=null;
		}

		if (prevCurrent != CURRENT) {
			Refresh();
		}

		if (CURRENT != null) {
			transform.localPosition=Vector3.Lerp(transform.localPosition, home, Time.deltaTime*12);
		}
		else {
			transform.localPosition=Vector3.Lerp(transform.localPosition, hide, Time.deltaTime*12);
		}

		if (CURRENT != null && GetComponent<Collider2D>().OverlapPoint(uiCam.GetMousePosition())) {
			UnitCardDetails.Set(CURRENT);
		}
	}

	void Refresh() {
		// Recorded first, so each change, including a change to null, triggers Refresh only once.
		prevCurrent=CURRENT;

		if (CURRENT == null) {
			return;
		}

		name.text=CURRENT.repMan.firstName.ToUpper();
		if (CURRENT.mob) {
			name.text=CURRENT.mobStats.firstName.ToUpper();
		}
		drawer.SetMan(CURRENT.repMan);
		// Pushes the card up to 50 units toward the hidden spot, so switching units shows it
		// sliding back in.
		transform.localPosition=Vector3.MoveTowards(transform.localPosition, hide, 50);

		// set dialogue_speaker
		if (CURRENT.repMan.currentCharacter != flamChar.None) {
			speaker.SwitchToInstant(CURRENT.repMan.currentCharacter);
			// clear other guy
			enemySprite.sprite=null;
		}
		else {
			speaker.SwitchToInstant(flamChar.None);
			// set other guy
			if (CURRENT.GetComponent<EnemyTypeInfo>() != null)
				enemySprite.sprite=CURRENT.GetComponent<EnemyTypeInfo>().GetDetailSprite();
			else {
				enemySprite.sprite=Resources.Load<Sprite>("Enemies/dialogue_other");
			}
		}

		// On the player's own team, commandable units get allyCol and the rest get friendCol. On
		// other teams, potential allies get recruitableCol and the rest get enemyCol.
		if (CURRENT.team==player.Team()) {
			if (!CURRENT.commandable) {
				SetColor(friendCol);
			}
			else {
				SetColor(allyCol);
			}
		}
		else {
			// enemy...
			if (!CURRENT.potentialAlly) {
				SetColor(enemyCol);
			}
			else {
				SetColor(recruitableCol);
			}
		}
	}

	void SetColor(Color c) {
		for (int i=0; i< toColor.Count; i++) {
			toColor[i].color=c;
		}
	}

}
