/*
 * Places the object once, at fractions of the screen width and height converted to world space and
 * rounded, while keeping its z.
 */
using UnityEngine;

public class adjustForCamera : MonoBehaviour
{
    public float xPercent;
    public float yPercent;

    private void Start()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * xPercent, Screen.height * yPercent, 0));
        transform.position = tools.RoundVector(pos, transform.position.z);
    }
}
