/*
 * Makes a sprite appear at a random point inside the min/max box after a random wait. It slides in
 * one of four directions for a short stay, then vanishes and repeats. Update steps the DoRtn
 * enumerator by hand, one yield per frame, and fades the sprite toward maxAlpha only while the
 * routine has it shown and the totem menu is open with totemMenu set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Misc_JerkAroundFlutter : MonoBehaviour
{
    public Vector2 min;
    public Vector2 max;

    public float maxAlpha = 0.5f;

    public float minSpeed = 20f;
    public float maxSpeed = 40f;
    public float minWait = 1f;
    public float maxWait = 3f;

    public float minStay = 1f;
    public float maxStay = 1.5f;


    /// <summary>
    /// alph is the menu gate, 1 or 0, set each frame in Update.
    /// </summary>
    float alph;
    /// <summary>
    /// aa is the routine's visibility flag: 1 during a stay, 0 otherwise.
    /// </summary>
    float aa;

    

    private IEnumerator ie;

    SpriteRenderer sr;

    /// <summary>
    /// The starting z is kept so random repositioning only changes x and y.
    /// </summary>
    float z;

    public bool totemMenu = true;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        tools.SetAlpha(sr, 0);
        z = transform.localPosition.z;
        // Creating the enumerator runs none of DoRtn's body; it runs only as Update calls
        // MoveNext.
        ie = DoRtn();
    }

    // Update is called once per frame
    void Update()
    {
        ie.MoveNext();

        if (totemMenu && TotemMenu.active)
        {
            alph = 1f;
        }
        else {
            alph = 0f;
        }

        // Target alpha is the product of the gate, the routine flag and maxAlpha. For example, 1 ×
        // 1 × 0.5 gives 0.5, and any zero hides the sprite.
        tools.MoveAlphaTo(sr, alph * aa * maxAlpha, Time.deltaTime * 1f);
    }

    private IEnumerator DoRtn()
    {
        bool first = true;

        aa = 0;

        while (true) {
            // Each loop pass starts with a one-frame pause.
            yield return 1;

            float t;

            if (first)
            {
                // The first wait may be anywhere from 0 to maxWait. Later waits fall between
                // minWait and maxWait.
                t = Random.Range(0, maxWait);
                first = false;
            }
            else {
                t = Random.Range(minWait, maxWait);
            }

            while (t > 0)
            {
                yield return 1;
                t -= Time.deltaTime;
            }

            transform.localPosition = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), z);

            aa = 1;

            // The integer Random.Range excludes its upper bound, so this yields 0 to 3, one value
            // per direction.
            int iii = Random.Range(0, 4);
            Vector2 velocity = Vector2.zero;

                switch (iii) {
                    case 0:
                        velocity = Vector2.right;
                        break;
                    case 1:
                        velocity =Vector2.left;
                        break;
                    case 2:
                        velocity = Vector2.up;
                        break;
                    case 3:
                        velocity = Vector2.down;
                        break;
                }

            velocity *= Random.Range(minSpeed, maxSpeed);
            
            t = Random.Range(minStay, maxStay);

            while (t > 0)
            {
                yield return 1;
                t -= Time.deltaTime;
                // The movement is in local space. At speed 30 over a 1.2-second stay, the sprite
                // travels about 36 units.
                transform.localPosition += (Vector3)velocity * Time.deltaTime;
            }

            aa = 0;
        }
    }
}
