/*
 * Wobbles each SpriteMask's alphaCutoff around its starting value.
 */
using UnityEngine;

public class PulsingBorder : MonoBehaviour
{
	public SpriteMask[] masks;
	private float[] defAlpha;
	private float[] delays;
	private float[] speeds;
	void Start()
	{
		defAlpha = new float[masks.Length];
		delays = new float[masks.Length];
		speeds = new float[masks.Length];
		for(int i = 0; i < masks.Length; i++)
		{
			defAlpha[i] = masks[i].alphaCutoff;
			delays[i] = Random.Range(0f,100);
			speeds[i] = Random.Range(0.02f,0.04f);
		}
	}
	float t = 0;
	void Update()
	{
		t+=Time.deltaTime;
		for(int i = 0; i < masks.Length; i++)
		{
			// Amplitudes range from 0.02 to 0.04 and all masks share one frequency. The random
			// delays keep the masks out of phase with each other.
			masks[i].alphaCutoff = defAlpha[i]+Mathf.Sin(delays[i]+t*2.5f)*speeds[i];
		}
	}
}
