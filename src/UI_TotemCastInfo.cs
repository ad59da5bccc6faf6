/*
 * Shows a tooltip for the totem power under the cursor, taken from a menu button or a timed battle
 * effect, with icon, name, description, uses and time left. Rtn polls every frame, waits while the
 * ability tooltip is showing, then stays in an inner loop while the same target is hovered.
 * GetTotemPowerFromButton sets abbolAbilityButton and timedBattleEffect as a side effect, and
 * SetPower reads them, so it must run first.
 */
using UnityEngine;
using System.Collections;

public class UI_TotemCastInfo : MonoBehaviour {

	public TextMesh timestamp;
	public SpriteRenderer icon;
	public readOut nameTex, descriptionTex;
	public TextMesh usesPerBattle;

	public SpriteRenderer bg;

	void OnEnable() {
		// Stopping first means repeated enables leave only one Rtn running.
		StopAllCoroutines();
		StartCoroutine(Rtn());
		// clear bg
		tools.SetAlpha(bg, 0);
	}

	IEnumerator Rtn() {
		float alpha=0;

		tools.SetAlpha(bg, 0);

		while (true) {
			yield return 1;
			
			// The background fades toward the alpha set on the previous pass, then the target
			// resets to zero, so it fades out unless a hover sets it again.
			tools.MoveAlphaTo(bg, alpha, Time.deltaTime*3);
			alpha=0;
			
			if (PlayerPrefs.GetInt("Totem Tooltip", 1) == 1)
			// if moused over button and no current ability being shown
			if (menuButton.Hovering() || TimedBattleEffect.currentMouseOver != null)
			if (!UI_AbilityCastInfo.CurrentlyShowing) {
				// get the totem power that's being moused over
				unit u=player.inst.selected;
				
				menuButton mb=menuButton.CurrentMouseOver();

				TotemPower tp=GetTotemPowerFromButton(mb);
				bool mouseOver=false;

				// if not buttons.. check for timed timestamp
				if (tp == null && TimedBattleEffect.currentMouseOver != null && TimedBattleEffect.currentMouseOver.gameObject.activeInHierarchy) {
					mouseOver=true;
					tp=TotemPower.GetTotemPower(TimedBattleEffect.currentMouseOver.power);
					timedBattleEffect=TimedBattleEffect.currentMouseOver;
				}

				if (tp != null) {
					// set values for name and description
					SetPower(tp, tp.powerName);
					
					
					alpha=150f/255;

					bool stayOnForUnitCast=false;
					
					// loop until not moused over anymore
					while (mouseOver && timedBattleEffect == TimedBattleEffect.currentMouseOver || (!mouseOver && menuButton.CurrentMouseOver() == mb || stayOnForUnitCast)) {

						if (((TimedBattleEffect.currentMouseOver==null || !TimedBattleEffect.currentMouseOver.gameObject.activeInHierarchy) && !stayOnForUnitCast)) { 
							break;
						}
						
						
						
						tools.MoveAlphaTo(bg, alpha, Time.deltaTime*3);
						yield return 1;
						
						if (bg.GetComponent<Collider2D>().OverlapPoint(uiCam.GetMousePosition())) {
							alpha=0.1f;
						}
						else {
							alpha=100f/255;
						}

						// update timestamp
						if (timedBattleEffect!=null)
							timestamp.text=timedBattleEffect.time.ToString("F1");

						if (AbbolAbilityPlacer.dragged != null) {
							stayOnForUnitCast=true;
						}
						else {
							stayOnForUnitCast=false;
						}
					}
				}
			}
		}
	}

	void SetPower(TotemPower tp, string name) {
		// icon
		icon.sprite=Resources.Load<Sprite>("Totem Powers/"+name.ToLower());

		// name
		nameTex.SetText(name);

		// description
		descriptionTex.SetText(tp.description);

		// timestamp
		if (timedBattleEffect == null) {
			timestamp.gameObject.SetActive(false);
		}
		else {
			timestamp.gameObject.SetActive(true);
			timestamp.text=timedBattleEffect.time.ToString("F1");
		}

		// uses
		AbbolAbility relevantAbility=abbolAbilityButton;
		if (relevantAbility==null && timedBattleEffect != null) {
			relevantAbility=timedBattleEffect.parent;
		}

		if (relevantAbility != null) {
			// Shows remaining uses over total: with totalUses 3 and usesSoFar 1 it reads 2/3. The
			// count comes from the button's ability, or else from the timed effect's parent.
			usesPerBattle.text=""+(relevantAbility.totalUses-relevantAbility.usesSoFar)+"/"+relevantAbility.totalUses;
			usesPerBattle.gameObject.SetActive(true);
		}
		else {
			usesPerBattle.gameObject.SetActive(false);
		}
	}

	AbbolAbility abbolAbilityButton=null;
	TimedBattleEffect timedBattleEffect;

	TotemPower GetTotemPowerFromButton(menuButton mb) {
		if (mb == null) {
			abbolAbilityButton=null;
			timedBattleEffect=null;
			return null;
		}

		// first see if its a totem timer
		TimedBattleEffect ti=mb.GetComponent<TimedBattleEffect>();
		abbolAbilityButton=null;
		timedBattleEffect=null;

		// A button without its own TimedBattleEffect is checked at its grandparent; after that,
		// its parent is checked for an AbbolAbility.
		if (ti == null && mb.transform.parent != null && mb.transform.parent.parent != null) {
			ti=mb.transform.parent.parent.GetComponent<TimedBattleEffect>();
		}
		
		if (ti!=null) {
			timedBattleEffect=ti;
			return TotemPower.GetTotemPower(ti.power);
		}
		
		// if not.. see if its a Totem Power button
		if (mb.transform.parent!=null) {
			AbbolAbility tb=mb.transform.parent.GetComponent<AbbolAbility>();
			if (tb!=null) {
				abbolAbilityButton=tb;
				return TotemPower.GetTotemPower(tb.power);
			}
		}

		return null;
	}

}
