/*
 * Moves a single sprite particle with its own velocity and acceleration on a float position. It
 * draws the particle on whole-unit coordinates, can fade it out and can pick a new direction at
 * intervals. It destroys itself when its lifetime runs out.
 */
using UnityEngine;

public class particle2D : MonoBehaviour {

    public float lifeTime;
    public bool fade;
    public Color color;

    public Vector2 velocity;
    public float acceleration;
    public Vector2 accelerationVector;

    public bool zBasedY;
    public float zOrigin;
    public float roamTimer;
    float roamTimeFull;
    public bool roam;
    /// <summary>
    /// Start snaps the object to truePos, so Launch must run before Start or the particle jumps to
    /// (0, 0).
    /// </summary>
    public void Launch(float life, bool fadeOut, Color c, Vector2 v, float a, Vector2 av)
    {
        lifeTime = life;
        fade = fadeOut;
        color = c;
        GetComponent<SpriteRenderer>().color = c;
        velocity = v;
        acceleration = a;
        timer = lifeTime;
        truePos = transform.position;
        accelerationVector = av;
        // The launch alpha is the starting point for the linear fade.
        totalA = color.a;
    }
    Vector2 truePos;
    float timer;

    float totalA;
	// Use this for initialization
	void Start () {
        roamTimeFull = roamTimer;
        float z = transform.position.z;
        if (zBasedY)
            z = zOrigin + transform.position.y * .01f;
        transform.position = new Vector3(Mathf.Round((float)truePos.x), Mathf.Round((float)truePos.y), z);
	}
	
	// Update is called once per frame
	void Update () {
        // If the speed minus this step's deceleration plus the vector's pull would drop to zero or
        // below, the particle stops instead of reversing. At speed 10 with acceleration -600 and a
        // 0.02 step, 10 + (-12) is below zero, so velocity becomes zero.
        if (velocity.magnitude - acceleration * unit.dt() + accelerationVector.magnitude*unit.dt() <= 0)
            velocity = Vector3.zero;
        else
            velocity += velocity.normalized * acceleration * unit.dt() + accelerationVector * unit.dt();
        timer -= unit.dt();
        if (fade)
            GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, totalA*timer / lifeTime);

        truePos += velocity * unit.dt();
        float z = transform.position.z;
        if (zBasedY)
            z = zOrigin + transform.position.y * .01f;
        // truePos keeps the fractional motion, and only the drawn position is rounded.
        transform.position = new Vector3(Mathf.Round((float)truePos.x), Mathf.Round((float)truePos.y),z);

        if (timer <= 0)
            Destroy(gameObject);
        // Every roamTimeFull seconds the direction is randomized and the speed kept. Adding the
        // interval back keeps the leftover time.
        if (roam)
        {
            roamTimer -= unit.dt();
            if (roamTimer < 0)
            {
                roamTimer += roamTimeFull;
                velocity = Random.insideUnitCircle.normalized * velocity.magnitude;
            }
        }
	}
}
