using UnityEngine;

/// <summary>
/// Shows one of the challenge maps, each a GameObject in maps named after the map. Setting nextMap
/// fades the cover in, swaps the maps while it is opaque, sets currentMap to nextMap and fades the
/// cover out again; names match without regard to case.
/// </summary>
public class mapSwitcher : MonoBehaviour {
	public static mapSwitcher inst;

	public GameObject[] maps;
	public SpriteRenderer cover;
	public float fadeSpeed = 4f;

	public string nextMap = string.Empty;
	public string currentMap = string.Empty;

	void Awake () {
		inst = this;
	}

	void Update () {
		float a = cover.color.a;
		if (currentMap != nextMap) {
			a += Time.deltaTime * fadeSpeed;
			if (a >= 1f) {
				a = 1f;
				Switch();
			}
		} else {
			a -= Time.deltaTime * fadeSpeed;
			if (a < 0f) {
				a = 0f;
			}
		}
		tools.SetAlpha(cover, a);
	}

	void Switch () {
		for (int i = 0; i < maps.Length; i++) {
			maps[i].SetActive(maps[i].name.ToLower() == nextMap.ToLower());
		}
		currentMap = nextMap;
	}

	public string[] GetMapStrings () {
		string[] s = new string[maps.Length];
		for (int i = 0; i < maps.Length; i++) {
			s[i] = maps[i].name;
		}
		return s;
	}
}
