/*
 * Do toggles an AudioSource: if it is audible, the volume falls to zero, otherwise it rises to
 * maxVolume, changing by fadeSpeed per second each frame.
 */
using UnityEngine;
using System.Collections;

public class fadeAudio : doRoutine {
	AudioSource aud;
	public float fadeSpeed = 4;
	public float maxVolume = 1;

	public override IEnumerator Do () {
		if (aud == null) { aud = GetComponent<AudioSource>(); }
		if (aud.volume > 0) {
			while (aud.volume > 0) {
				aud.volume -= Time.deltaTime * fadeSpeed;
				yield return 1;
			}
		}else {
			while (aud.volume < maxVolume) {
				aud.volume += Time.deltaTime * fadeSpeed;
				yield return 1;
			}
		}
	}
}
