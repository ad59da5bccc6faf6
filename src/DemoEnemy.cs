using UnityEngine;

public class DemoEnemy : MonoBehaviour
{
    private LineOfSight _lineOfSight;
    private float _movementSpeed = - 5f;

    // Start is called before the first frame update
    void Start()
    {
        _lineOfSight = GetComponentInChildren<LineOfSight>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Object moves left and right
        if (transform.position.x < -10 || transform.position.x > 10)
        {
            _movementSpeed *= -1;
        }

        transform.position = new Vector3(transform.position.x + (_movementSpeed * Time.fixedDeltaTime), transform.position.y, transform.position.z);
    }

    void Update ()
    {
        // Status is set every frame, so alert lasts only while the tagged player is seen.
        if (_lineOfSight.SeeByTag("Player"))
        {
            _lineOfSight.SetStatus(LineOfSight.Status.Alerted);
        }
        else
        {
            _lineOfSight.SetStatus(LineOfSight.Status.Idle);
        }
    }
}
