/*
 * Runs the title screen. The current field picks one panel from menus, and each frame Rtn slides
 * this object so that panel sits under the camera. After a 2.2 second lead-in, Rtn also handles
 * any key on panel 0, the main buttons on panel 1, and back buttons that lead to a parent panel.
 * BgUpdate fades the eye background in and darkens the main background whenever the current panel
 * is not 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TitleMenu : MonoBehaviour {

	public static bool OnTitleScreen() {
		// The scene name is compared without regard to case.
		return SceneManager.GetActiveScene().name.ToLower().Equals("newtitle");
	}

	public static bool Active() {
		return inst != null && inst.gameObject.activeInHierarchy;
	}

	public int current = 0;

	public static TitleMenu inst;

	public GameObject[] menus;
	public menuButton[] backButtons;

	[Header("Main")]
	public menuButton main_campaignBtn;
	public menuButton main_multiplayerBtn;
	public menuButton main_challengeBtn;
	public menuButton main_settingsBtn;
	public menuButton main_quitBtn;

	public SpriteRenderer mainBG;
	public SpriteRenderer eyeBG;

	void Awake() {
		inst = this;
	}

	void Start() {

		StartCoroutine(Rtn());
		fgm.inst.StartCoroutine(Analytics.CreateID());

	}

	void Update() {
		BgUpdate();
	}

	void BgUpdate() {
		if (current == 0) {
			tools.MoveAlphaTo(eyeBG,0,Time.deltaTime*5);
			mainBG.color = Color.Lerp(mainBG.color,Color.white,Time.deltaTime*4);
		} else {
			tools.MoveAlphaTo(eyeBG,1,Time.deltaTime*5);
			mainBG.color = Color.Lerp(mainBG.color,Color.black,Time.deltaTime*4);
		}
	}

	public static int overrideCurrent = -1;

	public bool BackPressed() {
		for (int i = 0; i < backButtons.Length; i++) {
			if (backButtons[i].ClickOff()) {
				return true;
			}
		}
		return false;
	}

	IEnumerator Rtn() {

		// Only values above 0 are taken, and the field is reset so the override applies once.
		if (overrideCurrent > 0) {
			current = overrideCurrent;
			overrideCurrent = -1;
		}

		Vector3 tp = transform.position;

		float ttt = 2.2f;

		while (true) {
			yield return 1;

			GameObject g = menus[current];

			Vector3 cv = Camera.main.transform.position;
			cv.z = 0;

			// Offsetting by the panel's local position is what puts that panel under the camera.
			Vector3 v = cv - g.transform.localPosition;
			tp = Vector3.Lerp(tp,v,Time.deltaTime*10);
			transform.position = tools.RoundVector(tp,0);

			// For the first 2.2 seconds the menu only slides into place and ignores input.
			if (ttt > 0) {
				ttt -= Time.deltaTime;
				continue;
			}

			if (current == 0) {
				if (Input.anyKeyDown || FInput.GetMouseButtonDown(0)) {
					soundPlayer.PlayFromResources("sounds/goToBattle");
					StartCoroutine(tools.FlickerObject(menus[0],false));
					yield return new WaitForSeconds(0.55f);
					soundPlayer.PlayFromResources("sounds/spotted_friendly");
					current = 1;
				}
			}

			if (current == 1) {
				if (main_campaignBtn.ClickOff()) {
					current = 2;
				} else if (main_challengeBtn.ClickOff()) {
					current = 5;
				} else if (main_settingsBtn.ClickOff()) {
					OptionsMenu.active = true;
				} else if (main_quitBtn.ClickOff()) {
					soundPlayer.PlayFromResources("opendoor");
					yield return new WaitForSeconds(0.4f);
					Application.Quit();
				}
			}

			// Back goes from 1 to 0, from 2 or 5 to 1, and from 3, 4 or 6 to 2; back has no effect
			// on panel 0 or any other index.
			if (BackPressed()) {
				switch (current) {
				case 1:
					current = 0;
					break;
				case 2:
				case 5:
					current = 1;
					break;
				case 3:
				case 4:
				case 6:
					current = 2;
					break;
				}
			}
		}


	}


}
