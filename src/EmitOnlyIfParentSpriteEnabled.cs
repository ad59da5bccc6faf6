/*
 * Each frame, plays this particle system while the parent's SpriteRenderer is enabled, and stops
 * emitting while it is disabled, leaving live particles to finish.
 */
using UnityEngine;

public class EmitOnlyIfParentSpriteEnabled : MonoBehaviour
{
	SpriteRenderer sr;
	ParticleSystem ps;

	void Start()
	{
		sr = transform.parent.GetComponent<SpriteRenderer>();
		ps = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		if(sr.enabled && !ps.isPlaying)
		{
			ps.Play();
		}
		if(!sr.enabled && ps.isPlaying)
		{
			ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}
	}

}
