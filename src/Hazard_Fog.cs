/*
 * Drives a fog hazard that cycles through serialized frames measured in turns, where a turn is
 * each time the manager state changes to 0. Update counts turns and, when the current frame's turn
 * count is reached, moves to the next frame, wrapping to the first. It then enables that frame's
 * object if one is set and copies the frame's on flag. LateUpdate reads that flag to fade sprites
 * and particle emission in or out, and slides a collider shroud between its home position and a
 * point far above.
 */
using UnityEngine;
using System;

/// <summary>
/// One step of the cycle: whether fog is on, how many turns it lasts, and an optional object
/// activated when the step begins.
/// </summary>
[Serializable]
public class HazardFrame
{
    public bool on;
    public int numTurns;
    public GameObject toEnable;
}
public class Hazard_Fog : MonoBehaviour
{
    public HazardFrame[] frames;
    private bool on;
    private int currentFrame = 0;
    private int currentTurn = 0;
    private int prevState = -1;
    public SpriteRenderer[] sprites;
    public ParticleSystem[] particles;

    public GameObject shroud;
    private Vector3 shroudHome;
    private Vector3 shroudHide;
	// Start is called before the first frame update
	void Start()
    {
        shroudHome = shroud.transform.position;
        // The shroud starts parked 3000 units above its scene position with its collider off, so
        // the fog begins hidden until a frame turns it on.
        shroudHide = shroudHome + new Vector3(0, 3000, 0);
        shroud.transform.position = shroudHide;
        shroud.GetComponent<Collider2D>().enabled = false;

		foreach (ParticleSystem ps in this.particles)
        {
            ps.Stop();
        }
		foreach (SpriteRenderer sp in this.sprites)
        {
            tools.SetAlpha(sp, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (prevState != manager.GetCurrentState())
        {
            prevState = manager.GetCurrentState();
            if (prevState == 0)
            {
                currentTurn++;
                // Example: with frames lasting 2 and 3 turns, the first state-0 entry only raises
                // currentTurn to 1 and the second moves to frame 1. Frame 0's toEnable and on flag
                // are applied only when the cycle wraps back to it.
                if (currentTurn >= frames[currentFrame].numTurns)
                {
                    currentTurn = 0;
                    currentFrame++;
                    if (currentFrame >= frames.Length)
                    {
                        currentFrame = 0;
                    }
                    if (frames[currentFrame].toEnable != null)
                    {
                        frames[currentFrame].toEnable.SetActive(true);
                    }
                    on = frames[currentFrame].on;
                }
            }
        }
    }


    private void LateUpdate()
    {
        if (on)
        {
			foreach (ParticleSystem part in this.particles)
            {
                if (!part.isPlaying)
                {
                    part.Play();
                }
            }
			foreach (SpriteRenderer sp in this.sprites)
            {
                tools.SetAlpha(sp, sp.color.a + Time.deltaTime * 0.35f);
            }
            // Lerping by deltaTime closes a fraction of the remaining distance each frame, so the
            // shroud eases in and slows near its target.
            shroud.transform.position = Vector3.Lerp(shroud.transform.position, shroudHome, Time.deltaTime);
            shroud.GetComponent<Collider2D>().enabled = true;
        } else
        {
			foreach (ParticleSystem part in this.particles)
            {
                if (part.isPlaying)
                {
                    // StopEmitting lets particles already alive finish instead of clearing them.
                    part.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                }
            }
			foreach (SpriteRenderer sp in this.sprites)
            {
                tools.SetAlpha(sp, sp.color.a - Time.deltaTime * 0.35f);
            }
            // The collider enabled in the on branch is left enabled here while the shroud slides
            // away.
            shroud.transform.position = Vector3.Lerp(shroud.transform.position, shroudHide, Time.deltaTime);

        }
    }

}
