/*
 * Tints every child sprite with a single grey shade between minR and 1. The shade is seeded by
 * instance ID, so each object gets the same shade each time Awake runs.
 */
using UnityEngine;
using System;

public class bigTreeColorVariance : MonoBehaviour {
	public float minR = .95f;
	public float minG = .95f;
	public float minB = .95f;
	
	void Awake() {
		// This reseeds Unity's shared random state, which affects later Random calls too.
		UnityEngine.Random.InitState(gameObject.GetInstanceID());
		
		float t = UnityEngine.Random.Range(minR,1f);
		Color c = new Color(t,t,t,1f);
		
		foreach (SpriteRenderer m in GetComponentsInChildren<SpriteRenderer>()) {
			 m.color = c;
		}
	}
}
