/*
 * Implements optional click-to-pan for the world camera, switched by the PlayerPrefs int
 * "Click-to-pan", which reads as 0 (off) when missing. A press that WorldClick accepts starts a
 * camera pan and sets the shared static flag, and releasing the mouse ends both. Panning() reports
 * the flag but clears it while an ability is dragged or spawn highlighting is shown.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI;
public class PanButton : MonoBehaviour {
	static PanButton inst = null;
	public SpriteRenderer disabledIcon, enabledIcon;
	menuButton mb;
	void Awake(){
		inst = this;
		mb = GetComponent<menuButton>();
	}
	static bool panning;
	public static bool Panning(){

		if(AbbolAbilityPlacer.IsDragging()){
			panning = false;
		}
		if(spawnAllies.StaticHighlighting() != null){
			panning = false;
		}

		return panning;
	}
	public static bool ClickToPan(){
		return PlayerPrefs.GetInt("Click-to-pan") == 1;
	}
	void Update(){

		if(ClickToPan() && WorldClick() && !fgm.CutsceneOrMenu()){


			camScript.inst.StartPan();
			panning = true;
		}
		if(panning && FInput.GetMouseButtonUp(0)){
			camScript.inst.panning = false;
			panning = false;
		}




		enabledIcon.enabled = ClickToPan();
		disabledIcon.enabled = !ClickToPan();
	}
	public static bool WorldClick(){
		if(FInput.GetMouseButtonDown(0)){

			// In manager state 1 any press counts as a world click, ahead of the aiming and hover
			// checks below.
			if(manager.GetCurrentState() == 1){
				return true;
			}

			if(player.inst.selected != null && player.inst.selected.aimingPower != null){
				return false;
			}
			if(player.inst.highlighting == null && menuButton.CurrentMouseOver() == null){
				return true;
			}
		}
		return false;
	}
}
