/*
 * Moves an object at a constant velocity and, once its tracked position crosses a chosen threshold
 * on one axis, shifts it by a fixed return vector to loop it back.
 */
using UnityEngine;

public class LoopAround : MonoBehaviour {
    public enum Threshold { lowX, highX, lowY, highY };

    public Vector2 velocity;

    public Threshold thresh;

    public float threshAmount;

    public Vector2 returnVector;

    public bool snap;

    /// <summary>
    /// Accumulated position, never read back from the transform after Start, so the snapped value
    /// written in LateUpdate does not feed back into the motion.
    /// </summary>
    private Vector3 truePos;

    // Use this for initialization
    void Start() {
        truePos = transform.localPosition;
    }

    // Update is called once per frame
    void Update() {
        truePos += (Vector3)velocity * Time.deltaTime;
        float xx = truePos.x;
        float yy = truePos.y;

        switch (thresh) {
            case Threshold.lowX:
                if (xx <= threshAmount) {
                    DoReturn();
                }
                break;
            case Threshold.highX:
                if (xx >= threshAmount) {
                    DoReturn();
                }
                break;
            case Threshold.lowY:
                if (yy <= threshAmount) {
                    DoReturn();
                }
                break;
            case Threshold.highY:
                if (yy >= threshAmount) {
                    DoReturn();
                }
                break;
        }
    }

    private void LateUpdate() {
        if (snap) {
            transform.localPosition = tools.RoundVector(truePos, transform.localPosition.z);
        }
        else {
            transform.localPosition = truePos;
        }

    }

    /// <summary>
    /// Applied once per frame that the threshold is met; e.g. highX at 10, velocity (5,0) and
    /// returnVector (-20,0): x reaching 10.1 becomes -9.9.
    /// </summary>
    void DoReturn() {
        truePos += (Vector3)returnVector;
    }
}
