using UnityEngine;
using System.Collections;

public class prirorixScreen : MonoBehaviour {

	public GameObject postScreen;
	public float timer = 4f;
	public bool skippable;
	//
	public SpriteRenderer bg;
	public SpriteRenderer copyright;
	//
	private Color c;
	public SpriteRenderer cover;
	//
	void Awake () {
		postScreen.SetActive (false);
		c = bg.color;
		bg.enabled = true;
		copyright.enabled = true;
		StartCoroutine (Rtn ());
		cover.gameObject.SetActive (true);
		bg.gameObject.SetActive (true);
		copyright.gameObject.SetActive (true);
		tools.SetAlpha (cover, 1);
		fgm.cutscene = true;
	}

	private IEnumerator Rtn() {
		while (cover.color.a > 0) {
			// At a rate of 2 per second the fade takes about 0.5 s.
			tools.MoveAlphaTo (cover, 0, 2*Time.deltaTime);
			yield return 1;
		}
		float t = 3;
		while (t > 0) {
			t -= Time.deltaTime;
			if (Input.anyKeyDown) {
				// Each key press cuts a further second from the 3-second hold.
				t -= 1;
			}
			yield return 1;
		}
		while (cover.color.a < 1) {
			tools.MoveAlphaTo (cover, 1, 2*Time.deltaTime);
			yield return 1;
		}
		postScreen.SetActive (true);
		copyright.gameObject.SetActive (false);
		bg.gameObject.SetActive (false);
		fgm.cutscene = false;
		yield return new WaitForSeconds (0.25f);

		while (cover.color.a > 0) {
			// The slower rate of 0.6 per second makes this reveal last about 1.7 s.
			tools.MoveAlphaTo (cover, 0, 0.6f*Time.deltaTime);
			yield return 1;
		}
		yield return 1;
		gameObject.SetActive (false);
	}

	void Update () {
	}
}
