using UnityEngine;

public class spinReticleThing : MonoBehaviour
{
	private radialReticle rr;

	private SpriteRenderer sr;

	private void Start()
	{
		rr = GetComponent<radialReticle>();
		sr = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		// The dot holder is shown or hidden each frame to match this sprite's visibility.
		rr.dotHolder.SetActive(sr.enabled);
	}
}
