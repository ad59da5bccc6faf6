/*
 * Fades a notice in to at most 0.75 alpha while a unit is selected, showing ab when it is aiming a
 * power and res otherwise, and fades it out when none is selected.
 */
using UnityEngine;

public class ui_setAbilityNotice : MonoBehaviour {
	float a;
	SpriteRenderer sr;
	public Sprite ab;
	public Sprite res;
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		tools.SetAlpha(sr, a);
	}
	void Update () {
		if (player.inst == null) {
			return;
		}
		unit u = player.inst.selected;
		if (u != null && u.aimingPower != null) {
			sr.sprite = ab;
			// At 4 per second, alpha goes from 0 to the 0.75 cap in about 0.19 s.
			a += Time.deltaTime * 4;
			if (a > 0.75f) {
				a = 0.75f;
			}
		} else if (u != null) {
			a += Time.deltaTime * 4;
			sr.sprite = res;
			if (a > 0.75f) {
				a = 0.75f;
			}
		} else {
			a -= Time.deltaTime * 4;
			if (a < 0) {
				a = 0;
			}
		}
	}
	void LateUpdate() {
		tools.SetAlpha(sr, a);
	}
}
