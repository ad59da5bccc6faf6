/*
 * Plays both splash particle systems when the object is in a wet area and has moved more than 10
 * units since the last splash.
 */
using UnityEngine;

public class Splasher : MonoBehaviour {

	Vector2 prevPosition;
	public ParticleSystem splash1;
	public ParticleSystem splash2;

	void Update() {
		if (WetArea.WetAreaPresentInLevel() && WetArea.WetHere(transform.position)) {
			if ( ( ((Vector2)transform.position) - prevPosition ).magnitude > 10) {
				prevPosition = transform.position;
				splash1.Play();
				splash2.Play();
			}
		}
	}

}
