/*
 * Slides an options panel in and out by easing its camera between its authored position and a
 * point 500 units above it, while fading a backdrop shadow toward its authored alpha. The static
 * active flag is the only switch: other code sets it to open the menu, and Update clears it on the
 * back button or on the Menu button while the title menu is active. When the title menu is not
 * active, closing sets systemMenu.active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionsMenu : MonoBehaviour {
	public Camera cam;
	Vector3 camHome;
	Vector3 camHide;
	public static bool active = false;
	public SpriteRenderer shadow;
	float shadowAlpha;
	public static OptionsMenu inst;
	public menuButton backButton;
	public GameObject debugOptions;
	void Awake(){
		if(inst == null){
			inst = this;
		}


		// The authored camera position is the on-screen pose, and the hidden pose is derived from
		// it, so moving the camera in the editor moves both.
		camHome = cam.transform.localPosition;
		camHide = cam.transform.localPosition + new Vector3(0, 500, 0);
		cam.transform.localPosition = camHide;

		shadowAlpha = 	shadow.color.a;

		cam.enabled = true;
		tools.SetAlpha(shadow, 0f);



		StartCoroutine(DebugOptionsRtn());
	}

	IEnumerator DebugOptionsRtn(){

		// Debug options stay hidden until tools.ButtonComboRtn completes for the five-entry "Win"
		// sequence.
		debugOptions.SetActive(false);
		yield return StartCoroutine(tools.ButtonComboRtn(new string[]{"Win", "Win", "Win", "Win", "Win"}));
		debugOptions.SetActive(true);
	}

	void Update(){
		this.shadow.GetComponent<menuButton>().active = active;
		if(this.shadow.GetComponent<menuMouseOver>() != null){
			this.shadow.GetComponent<menuMouseOver>().enabled = active;
		}
		

		if(active){
			// Lerping from the current position by deltaTime*12 each frame eases out, covering
			// most of the remaining distance quickly rather than moving at constant speed.
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHome, Time.deltaTime * 12);
			if(backButton.ClickOff() ||
				(Input.GetButtonDown("Menu") && TitleMenu.Active())){

				active = false;
				soundPlayer.PlayFromResources("sounds/equipKey");

				if(!TitleMenu.Active()){
					systemMenu.active = true;
				}

			}
			tools.MoveAlphaTo(shadow, shadowAlpha, Time.deltaTime * 3);
		}else{
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHide, Time.deltaTime * 12);
			tools.MoveAlphaTo(shadow, 0, Time.deltaTime * 3);
		}
		
	}

}
