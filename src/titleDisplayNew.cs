/*
 * Plays the title intro from one timer, with each bool in b latching a step so it fires once. The
 * sword and clash come at 2 s, the title and silhouette at 2.7 s, and the music from 3 s. After
 * that, any key fades the dark overlays, slides the sword and background, restarts the timer,
 * enables musicPlayer and clears showing.
 */
using UnityEngine;

public class titleDisplayNew : MonoBehaviour {

	public GameObject sword;
	public GameObject title;
	public GameObject music;
	public GameObject swordSilhouette;


	public GameObject bg;

	public fadeOnCommand darkSprite;
	public fadeOnCommand darkMouse;

	float swordDelay = 2f;
	float titleDelay = 2.7f;
	float musicDelay = 3f;
	float timer;
	bool[] b;

	float stimer;

	public GameObject musicPlayer;
	void Start() {
		showing = true;
		timer = 0;
		b = new bool[8];
	}

	float fTimer = 1f;

	void Update() {
		timer += Time.deltaTime;
		if (timer > swordDelay && !b [0]) {
			sword.gameObject.SetActive (true);
			b [0] = true;
			soundPlayer.PlayFromResources ("clash1", 1f, 1f);
		}
		if (timer > swordDelay - 2f && !b [5]) {
			stimer -= Time.deltaTime;
			b [5] = true;
			if (stimer < 0f) {
				stimer = 0.15f;
			}
		}
		// Between 2.4 s and 2.6 s a damage sound repeats, with stimer spacing the plays 0.15 s
		// apart.
		if (timer > swordDelay + 0.4f && timer < titleDelay - 0.1f && !b [1]) {
			stimer -= Time.deltaTime;
			if (stimer < 0f) {
				stimer = 0.15f;
				soundPlayer.PlayFromResources ("damage01", 1f, 1f);
			}
		}
		if (timer > titleDelay && !b [1]) {
			title.gameObject.SetActive (true);
			swordSilhouette.SetActive (true);
			b [1] = true;
		}
		if (timer > musicDelay && !b [2]) {
			music.gameObject.SetActive (true);
		}
		if (timer > musicDelay && !b [3] && Input.anyKeyDown) {
			b [3] = true;
			darkSprite.Fade (true);
			darkMouse.Fade (true);
			SwitchMenus (1);
			soundPlayer.PlayFromResources ("title_drop", 1f, 1f);
			timer = 0;
			this.musicPlayer.SetActive (true);
			showing = false;
		}
		if (timer > 1.3f && b [3] && !b [4]) {
			b [4] = true;
		}

		// fTimer rests at 1 until SwitchMenus sets it to 0.9, so the sword hides 0.9 s after the
		// key press.
		if (fTimer < 1f) {
			fTimer -= Time.deltaTime;
			if (fTimer <= 0f) {
				sword.SetActive (false);
			}
		}
	}

	void SwitchMenus(int i) {
		sword.GetComponent<pixelLerp> ().SetTarget (new Vector2 (0, 128f));
		bg.GetComponent<pixelLerp> ().SetTarget (new Vector2 (0, 96 + 100));
		bg.GetComponent<pixelLerp> ().lerpSpeed = 4f;
		fTimer = 0.9f;
	}

	/// <summary>
	/// True from Start until the key press that ends the intro.
	/// </summary>
	public static bool showing = false;
}
