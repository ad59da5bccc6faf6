/*
 * Steps the transform's local scale through the scales array, one entry every frameTimeMS
 * milliseconds, either looping or stopping at the end.
 */
using UnityEngine;

public class scaleAnim : MonoBehaviour {
    public Vector3[] scales;
    bool animating;
    float t;
    int current;
    public float frameTimeMS = 200f;
    public bool loop = true;
	// Use this for initialization
	void Start () {
        t = frameTimeMS / 1000f;
        animating = true;
        current = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (!animating) {
            return;
        }
        t -= Time.deltaTime;

        // A long frame can advance several entries at once. At 200 ms per entry, a 0.5 s frame
        // advances two entries and leaves 0.1 s. Without looping, it stops before setting a new
        // scale.
        while (t <= 0) {
            t += frameTimeMS / 1000f;
            current += 1;
            if (current >= scales.Length) {

                if (loop)
                {
                    current = 0;
                }
                else
                {
                    animating = false;
                    return;
                }
            }
        }

        transform.localScale = scales[current];
	}
}
