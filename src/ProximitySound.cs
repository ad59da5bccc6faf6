/*
 * Fades the AudioSource volume by the 2D distance from the main camera.
 */
using UnityEngine;

public class ProximitySound : MonoBehaviour
{

	public float volumeAtMaxDist;
	public float volumeAtZeroDist = 1;
	public float maxDist = 256;
	void Start()
	{
		AudioSource aus = GetComponent<AudioSource>();
		// Starts silent so the sound fades in.
		aus.volume = 0;
	}
	void Update()
	{
		float d = Vector2.Distance(Camera.main.transform.position,transform.position);

		AudioSource aus = GetComponent<AudioSource>();
		// The distance-based target is eased toward at a rate of 2 per second.
		aus.volume = Mathf.Lerp(aus.volume,tools.FloatMoveTo(volumeAtZeroDist,volumeAtMaxDist,d/(maxDist)),Time.deltaTime*2);
	}
}
