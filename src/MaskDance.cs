/*
 * Hides its SpriteMask until the first Update, then every 0.06 seconds moves it to a random offset
 * between min and max around its starting local position.
 */
using UnityEngine;

public class MaskDance : MonoBehaviour {

    public Vector2 min;
    public Vector2 max;

    public bool forDreamMenu = true;

    SpriteMask mask;

    Vector3 home;

    float t;


    // Use this for initialization
    void Start() {
        mask = GetComponent<SpriteMask>();
        mask.enabled = false;

        home = transform.localPosition;
    }

    // Update is called once per frame
    void Update() {
        mask.enabled = true;
        t -= Time.deltaTime;
        if (t <= 0) {
            t=.06f;
            transform.localPosition = home + new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), 0);
        }
    }
}
