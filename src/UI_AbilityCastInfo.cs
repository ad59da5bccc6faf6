/*
 * Shows a tooltip box for the ability the selected unit is aiming, with its damage adjusted for
 * firing mode and an optional aiming message. In party-menu mode it shows the ability in
 * hovering_in_partyMenu instead. The static CurrentlyShowing lets UI_TotemCastInfo hold its own
 * tooltip back while this one is up.
 */
using UnityEngine;

public class UI_AbilityCastInfo : MonoBehaviour {

	public abilityDisplay display;
	public TextMesh actualDamageNumber;
	public TextMesh firingMode;

	public SpriteRenderer bg;

	public static bool CurrentlyShowing=false;

	public bool partyMenu;
	public static ability hovering_in_partyMenu;

	public SpriteRenderer messageBG;
	TextMesh messageText;

	void Awake() {
		tools.SetAlpha(bg, 0);
		if (messageBG != null) {
			messageText=messageBG.GetComponentInChildren<TextMesh>();
		}
		tools.SetAlpha(messageBG, 0);
	}

	void OnEnable() {
		tools.SetAlpha(bg, 0);
	}

	// Update is called once per frame
	void Update () {
		if (partyMenu) {
			PartyMenuUpdate();
		}
		else {
			float alpha=0;
			CurrentlyShowing=false;

			string message=string.Empty;

			// The Ability Tooltip preference defaults to 1, so the box shows unless the player has
			// turned it off.
			if (PlayerPrefs.GetInt("Ability Tooltip", 1) == 1)
			if (player.inst.selected != null) {
				unit u=player.inst.selected;

				// see if ability is being aimed
				if (u.aimingPower!=null) {

					
					// set ability
					CurrentlyShowing=true;
					display.SetAbility(u.aimingPower);

					// The box aims for 0.35 alpha, dropping to 0.1 while the cursor is over it.
					alpha=0.35f;
					if (bg.GetComponent<Collider2D>().OverlapPoint(uiCam.GetMousePosition())) {
						// box is being moused over
						alpha=0.1f;
					}

					int damage=u.aimingPower.damage;
					damage=ability.AdjustDamage(damage, u.aimingPower.fMode);
					actualDamageNumber.text=damage.ToString();

					// firing mode
					firingMode.text=u.aimingPower.fMode.ToString().ToUpper();

					// The message panel fades toward the box's alpha only when the power has a
					// message; otherwise the check below fades it out.
					if (messageBG != null && u.aimingPower.aimingMessage != string.Empty) {
						messageText.text=u.aimingPower.aimingMessage;
						message=u.aimingPower.aimingMessage;
						// move alpha of messageBG to the box alpha
						tools.MoveAlphaTo(messageBG, alpha, Time.deltaTime);
					}
				}

			}

			if (messageBG != null && message==string.Empty) {
				tools.MoveAlphaTo(messageBG, 0, Time.deltaTime);
			}

			tools.MoveAlphaTo(bg, alpha, Time.deltaTime*3);
		}
	}

	void PartyMenuUpdate() {
		float alpha=0;
		CurrentlyShowing=false;
		if (hovering_in_partyMenu!=null) {

			CurrentlyShowing=true;
			display.SetAbility(hovering_in_partyMenu);
			// Party-menu mode aims for full alpha and shows raw damage, with no firing-mode
			// adjustment and no mode text.
			alpha=1;

			if (bg.GetComponent<Collider2D>().OverlapPoint(uiCam.GetMousePosition())) {
				// box is being moused over
				alpha=0.1f;
			}
			
			int damage=hovering_in_partyMenu.damage;
			actualDamageNumber.text=damage.ToString();
			firingMode.text=string.Empty;
			
		}
		tools.MoveAlphaTo(bg, alpha, Time.deltaTime*3);
	}
}
