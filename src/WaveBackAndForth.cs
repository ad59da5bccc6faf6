/*
 * Oscillates the object's local position around the position captured in Awake, along x or along y
 * when upanddown is set, as a sine of the phase t, with optional rounding to whole units. With
 * shakeToRemoveClouds set, Awake also starts a one-off coroutine. It jolts the object up and down
 * with loadingScreen flagged, then turns off the ParticleSystem's collision, emission and velocity
 * limit and pauses it. Update does nothing while that jolt runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;

public class WaveBackAndForth : MonoBehaviour
{
    public float magnitude = 3;
    public float speed = 1;
    public bool snap = true;

    public float delay = 0;

    public bool upanddown;

    public bool shakeToRemoveClouds;

    private Vector3 truePos;

    private float z;

    private bool shaking;

    void Awake()
    {
        truePos =transform.localPosition;
        z = transform.localPosition.z;

        // Starting the phase at -delay*speed means the phase reaches zero after delay seconds. For
        // example, delay 2 and speed 1 give t = -2.
        t = -delay * speed;

        if(shakeToRemoveClouds)
        {
            StartCoroutine(ShakeShakeShakeToRemoveClouds());
        }
    }

    float t;

   IEnumerator ShakeShakeShakeToRemoveClouds()
    {
        shaking = true;
        // levelIsGenerating stays true through the 0.25 second wait and the physics steps, until
        // the object returns to truePos.
        loadingScreen.levelIsGenerating = true;
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForFixedUpdate();
        transform.localPosition = truePos + new Vector3(0, magnitude, 0);
        yield return new WaitForFixedUpdate();
        yield return 1;
        transform.localPosition = truePos + new Vector3(0, -magnitude, 0);
        yield return new WaitForFixedUpdate();
        yield return 1;
        transform.localPosition = truePos;
        shaking = false;
        loadingScreen.levelIsGenerating = false;
        yield return new WaitForSeconds(0.4f);
        var col = GetComponent<ParticleSystem>().collision;
        col.enabled = false;
        var em = GetComponent<ParticleSystem>().emission;
        em.enabled = false;
        var lim = GetComponent<ParticleSystem>().limitVelocityOverLifetime;
        lim.enabled = false;
        GetComponent<ParticleSystem>().Pause();
    }
    void Update()
    {
        if(shaking)
        {
            return;
        }

        t += speed * Time.deltaTime;

        Vector3 targ;
        if(upanddown)
        {
            targ = truePos + new Vector3(0, Mathf.Sin(t) * magnitude, 0);
        }
        else
        {
            targ = truePos + new Vector3(Mathf.Sin(t)*magnitude,0,0);
        }
        
        if (snap)
        {
            // Only x and y are rounded; z keeps the depth captured in Awake.
            targ = new Vector3(Mathf.Round(targ.x), Mathf.Round(targ.y), targ.z);
        }
        transform.localPosition = targ;
    }


}
