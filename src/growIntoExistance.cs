using UnityEngine;

public class growIntoExistance : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Starts at zero scale and eases toward full size, approaching it without ever exactly
        // reaching it.
        transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 20f);
    }
}
