/*
 * Sets the sprite to startColor and holds it for retainTime seconds. After that it eases the
 * colour toward lerpColor each frame by a factor of deltaTime times lerpSpeed, so the change slows
 * as it nears the target.
 */
using UnityEngine;

public class animLerpColors : MonoBehaviour {

    public Color startColor = Color.white;
    public float retainTime = 0.5f;
    public Color lerpColor = Color.white;
    public float lerpSpeed = 1;

    private float t;

    private SpriteRenderer sr;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = startColor;
        t = retainTime;
    }

    void Update()
    {
        t -= Time.deltaTime;
        if (t < 0)
        {
            sr.color = Color.Lerp(sr.color, lerpColor, Time.deltaTime * lerpSpeed);
        }
    }

}
