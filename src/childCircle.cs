using UnityEngine;

/// <summary>
/// Keeps every sprite renderer in SRs showing the same sprite as reference, tinted with col.
/// </summary>
public class childCircle : MonoBehaviour {
	public SpriteRenderer reference;

	public SpriteRenderer[] SRs;

	public Color col = Color.white;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < SRs.Length; i++) {
			SRs[i].color = col;
		}
	}

	// Update is called once per frame
	void Update () {
		// Checks only the first renderer, since all of them are changed together.
		if (SRs[0].sprite != reference.sprite) {
			for (int i = 0; i < SRs.Length; i++) {
				SRs[i].sprite = reference.sprite;
			}
		}
	}
}
