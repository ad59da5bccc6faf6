/*
 * On each enable, optionally plays a sound and runs a half-second effect. Two sprites shrink in
 * height from 2 to 0 and fade from opaque to clear, then the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class felinaAim : MonoBehaviour {
	public SpriteRenderer sr1;
	public SpriteRenderer sr2;
	public float startingLength = 1000;
	public bool playSound = true;

	void OnEnable () {
		StartCoroutine(Effect());
	}

	IEnumerator Effect () {
		if (playSound) {
			soundPlayer.PlayFromResources("sounds/felinaAim", 1, 1);
		}
		float _a = 0;
		while (_a <= 1) {
			_a += Time.deltaTime * 2;
			// Length stays at startingLength throughout; only the width and alpha change.
			float l = startingLength;
			Color c = new Color(1, 1, 1, 1 - _a);
			float w = 2 - 2 * _a;
			sr1.transform.localScale = new Vector3(l, w, 1);
			sr2.transform.localScale = new Vector3(l, w, 1);
			sr1.color = c;
			sr2.color = c;
			yield return 1;
		}
		Destroy(gameObject);
	}
}
