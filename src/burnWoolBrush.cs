/*
 * At Start, finds foliage within radius on the shroud layer, replaces each with a fire effect 10
 * units above it, and destroys the foliage.
 */
using UnityEngine;

public class burnWoolBrush : MonoBehaviour {

	public float radius = 18f;
	
	void Start () {
		AudioSource audioFirstFire = null;
		
		Collider2D[] allWool = Physics2D.OverlapCircleAll(transform.position, radius, (int)abilityPrefabs.inst.shroudMask);
		foreach (Collider2D c in allWool) {
			if (c.GetComponent<foliage>() != null) {
				GameObject g = Instantiate(Resources.Load("woolBrushFire")) as GameObject;
				// Every fire's audio is switched off and only the last one's is switched back on,
				// so one sound plays however many bushes burn.
				g.GetComponent<AudioSource>().enabled = false;
				
				audioFirstFire = g.GetComponent<AudioSource>();
				
				g.transform.position = c.transform.position + new Vector3(0, 10,0);
				
				Destroy(c.gameObject);
			}
		}
		
		if (audioFirstFire != null) {
			audioFirstFire.enabled = true;
		}
	}
}
