/*
 * Writes a man's five stats into five text meshes as plain numbers, and must be called again
 * whenever those stats change.
 */
using UnityEngine;


public class StatDisplay : MonoBehaviour {

	public TextMesh vit;
	public TextMesh str;
	public TextMesh def;
	public TextMesh spd;
	public TextMesh rng;

	public void SetStats(man m) {
		vit.text = m.vitality + "";
		str.text = m.strength + "";
		def.text = m.defense + "";
		spd.text = m.speed + "";
		rng.text = m.range + "";
	}
	
}
