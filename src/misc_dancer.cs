/*
 * Bobs the object around its starting local position on separate x and y sine waves. It eases
 * toward that target with a lerp each frame, and eases back home when inactive.
 */
using UnityEngine;

public class misc_dancer : MonoBehaviour {

    public bool active = true;
    
    public float xAmplitude = 1.0f;
    public float yAmplitude = 1.0f;

    public float xSpeed = 2.0f;
    public float ySpeed = 2.5f;

    private Vector3 home;

    private float xt;
    private float yt;

    private float lerpspeed = 12f;

    // Use this for initialization
    void Awake () {
        home = transform.localPosition;

        // Random starting phases put each copy at a different point in its cycle.
        xt = Random.Range(0f, 100f);
        yt = Random.Range(0f, 100f);
    }
	
	// Update is called once per frame
	void Update () {
        

        Vector3 target = home;
        if (active) {
            target += new Vector3(Mathf.Sin(xt) * xAmplitude, Mathf.Sin(yt) * yAmplitude, 0);
            xt += Time.deltaTime * xSpeed;
            yt += Time.deltaTime * ySpeed;
        }

        // Blending by deltaTime × 12 moves the object about a fifth of the remaining gap per frame
        // at 60 fps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * lerpspeed);

    }
}
