/*
 * Shakes its object around the local position captured in Start: Update writes home plus rumbleVec
 * every frame, and Rumble redraws rumbleVec at the full maxMagnitude every 1/frequency seconds
 * until duration runs out, then zeroes it. Unlike camScript, there is no decay and no magnitude
 * check, so each StartRumble replaces the running shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camShaker : MonoBehaviour {
    Vector3 home;

    public static camShaker inst;

    Vector2 rumbleVec = Vector2.zero;
    Coroutine rumbleRoutine;
    private void Awake()
    {
        inst = this;
    }
    private void Start()
    {
        home = transform.localPosition;
    }
    private void Update()
    {
        transform.localPosition = home + (Vector3)rumbleVec;
    }
    public void StartRumble(float maxMagnitude, float duration, float frequency)
    {
        // Stopping the old coroutine first keeps two shakes from writing rumbleVec in turn.
        if (rumbleRoutine != null) StopCoroutine(rumbleRoutine);
        rumbleVec = Vector2.zero;
        rumbleRoutine = StartCoroutine(Rumble(maxMagnitude, duration, frequency));
    }
    public void StopRumble()
    {
        if (rumbleRoutine != null) StopCoroutine(rumbleRoutine);
        rumbleRoutine = null;
        rumbleVec = Vector2.zero;
    }
    public IEnumerator Rumble(float maxMagnitude, float duration, float frequency)
    {
        rumbleVec = Random.insideUnitCircle * maxMagnitude;
        
        
        float timer = duration;
        float fTimer = 1 / frequency;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            fTimer -= Time.deltaTime;
            
            if (fTimer <= 0)
            {
                fTimer = 1.0f / frequency;
                rumbleVec = Random.insideUnitCircle * maxMagnitude;
            }

            yield return true;
        }
        rumbleVec = Vector2.zero;

        yield break;
    }
}
