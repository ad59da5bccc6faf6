/*
 * Places the camera from truePos in every LateUpdate at depth z, snapped through tools.RoundVector
 * with a -0.01 nudge when snap is set and exact otherwise, plus a random offset of up to
 * rumbleMag. rumble lowers rumbleMag linearly from mag over length seconds, then zeroes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camSnapper : MonoBehaviour {
    public static camSnapper inst;
    public bool snap = true;
    public float z = -500;

    public Vector2 truePos;
    public bool panning;

    float rumbleMag = 0;
    private void Start()
    {
        inst = this;

        if(GetComponent<Camera>().farClipPlane < 1500)
        {
            GetComponent<Camera>().farClipPlane = 1500;
        }
        truePos = transform.position;
    }

    private void OnEnable()
    {
        inst = this;
    }

    private void LateUpdate()
    {
        if (snap)
        {
            transform.position = tools.RoundVector(truePos, z) + new Vector3(-0.01f, -0.01f, 0);
        }
        else
        {
            transform.position = new Vector3(truePos.x, truePos.y, z);
        }
        transform.position += (Vector3)Random.insideUnitCircle * rumbleMag;
    }

    public void SetRumble(float mag)
    {
        rumbleMag = mag;
    }

    /// <summary>
    /// Keeps the current gap between transform and truePos: position (10, 0), truePos (9.5, 0) and
    /// v (20, 0) give truePos (19.5, 0).
    /// </summary>
    public void SetGlobalTruepos(Vector2 v)
    {
        Vector2 dif = (Vector2)transform.position - truePos;
        truePos = v - dif;
    }


    public void doRumble(float mag, float length)
    {
        StartCoroutine(rumble(mag, length));
    }

    public IEnumerator rumble(float mag, float length)
    {
        rumbleMag = mag;
        float l = length;
        float total = length;
        while(l > 0)
        {
            yield return 1;
            rumbleMag = mag * (l / total);
            l -= Time.deltaTime;
        }
        rumbleMag = 0;
    }
}
