using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hit flashes on single sprite renderers, run as coroutines on fgm. StartFlash swaps in the
/// all-white material, StartVisFlash hides the renderer; either way num times, on for onTime and
/// back to normal for offTime, ending as the renderer was.
/// </summary>
public class flashManager {

	public static void StartFlash(SpriteRenderer sr, int num, float onTime, float offTime) {
		fgm.inst.StartCoroutine(FlashRtn(sr, num, onTime, offTime));
	}

	public static void StartVisFlash(SpriteRenderer sr, int num, float onTime, float offTime) {
		fgm.inst.StartCoroutine(VisFlashRtn(sr, num, onTime, offTime));
	}

	static IEnumerator FlashRtn(SpriteRenderer sr, int num, float onTime, float offTime) {
		Material white = abilityPrefabs.inst.allWhite;
		Material normal = sr.sharedMaterial;
		// A flash already running on this renderer puts its own material back when it ends.
		if (normal == white) {
			yield break;
		}
		for (int i = 0; i < num; i++) {
			sr.sharedMaterial = white;
			yield return new WaitForSeconds(onTime);
			// The renderer can be destroyed mid-flash, for example with its unit.
			if (sr == null) {
				yield break;
			}
			sr.sharedMaterial = normal;
			yield return new WaitForSeconds(offTime);
			if (sr == null) {
				yield break;
			}
		}
	}

	static IEnumerator VisFlashRtn(SpriteRenderer sr, int num, float onTime, float offTime) {
		// As with the white flash, one running on this renderer already owns its visibility.
		if (visFlashing.Contains(sr)) {
			yield break;
		}
		visFlashing.Add(sr);
		bool wasEnabled = sr.enabled;
		for (int i = 0; i < num; i++) {
			sr.enabled = false;
			yield return new WaitForSeconds(onTime);
			if (sr == null) {
				break;
			}
			sr.enabled = wasEnabled;
			yield return new WaitForSeconds(offTime);
			if (sr == null) {
				break;
			}
		}
		visFlashing.Remove(sr);
	}

	static List<SpriteRenderer> visFlashing = new List<SpriteRenderer>();
}
