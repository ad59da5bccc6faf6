using UnityEngine;

public class prop : MonoBehaviour
{
    public bool setZ;
    public float displaceOnYAxis;

    // Start is called before the first frame update
    void Start()
    {
        if (setZ)
        {
            // Z is (y + displaceOnYAxis) / 100, the same scale units use, so props sort with them;
            // displaceOnYAxis moves the point where sorting flips.
            transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y + displaceOnYAxis) * 0.01f);
        }
    }
}
