using UnityEngine;

/// <summary>
/// Drifts with the wind and wraps around the map edges.
/// </summary>
public class cloud : MonoBehaviour {

    public float z = 10;

    Vector2 truePos;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // A zero position means "not read yet". A cloud exactly at (0,0) re-reads the same value.
        if (truePos == Vector2.zero) {
            truePos = transform.localPosition; // the true position, which uses floats
        }


        // Only x is rounded for display. truePos keeps the float value, so sub-unit drift
        // accumulates.
        transform.localPosition = new Vector3(Mathf.Round(truePos.x),truePos.y,z); // visual



        truePos = truePos + manager.WindVelocity() * unit.dt();

        Vector2 mapBounds = manager.MapBounds();

        // Wraps to the opposite edge, 10 units inside. With bounds x 100, x 101 becomes -89.
        if (truePos.x > mapBounds.x) {
            truePos = new Vector2(truePos.x - mapBounds.x * 2 + 10, truePos.y);
        }

        if (truePos.x < -mapBounds.x) {
            truePos = new Vector2(truePos.x + mapBounds.x * 2 - 10, truePos.y);
        }

        if (truePos.y > mapBounds.y) {
            truePos = new Vector2(truePos.x, truePos.y - mapBounds.y * 2 + 10);
        }

        if (truePos.y < -mapBounds.y) {
            truePos = new Vector2(truePos.x, truePos.y + mapBounds.y * 2 - 10);
        }

        // Anything still outside after wrapping is mirrored through the center and scaled by 0.95.
        if (Mathf.Abs(truePos.x) > manager.MapBounds().x || Mathf.Abs(truePos.y) > manager.MapBounds().y) {
            truePos = -truePos*0.95f;
        }

    }

    private void OnTriggerEnter2D(Collider2D c) {
        if (c.gameObject.tag == "cloud") {
            // Of two touching clouds, only the one with the larger instance ID destroys itself.
            if (gameObject.GetInstanceID() > c.gameObject.GetInstanceID()) {
                Destroy(gameObject); // this should destroy one of the objects when it collides with another
            }
        }
    }

}
