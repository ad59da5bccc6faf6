/*
 * Moves the object toward destination at a constant speed fixed in Start, so it arrives about
 * `time` seconds later. It uses local or world coordinates depending on local.
 */
using UnityEngine;

public class MoveToPosition : MonoBehaviour
{

    public Vector2 destination;
    private float speed;

    public float time = 0.5f;

    public bool local = true;
    

    // Use this for initialization
    void Start()
    {
        
        // Speed is distance divided by time. A 10-unit gap with time 0.5 gives 20 units per
        // second.
        speed = (destination - (Vector2)transform.localPosition).magnitude / time;

        if (!local) {
            // In world mode, the local-space speed is overwritten using the world position.
            speed = (destination - (Vector2)transform.position).magnitude / time;
        }
    }

    // Update is called once per frame
    void Update()
    {   
        if (local)
        {
            // Casting destination to Vector3 gives z 0, so z is also pulled toward 0.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, (Vector3)destination, speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, (Vector3)destination, speed * Time.deltaTime);
        }
    }
}
