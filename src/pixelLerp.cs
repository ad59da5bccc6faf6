/*
 * Glides an object in local space toward an end point, easing out. Begin sets the start and end
 * from the current position and relativeStartPos, and SetTarget or SetGlobalTarget retarget it.
 * Each Update closes lerpSpeed * deltaTime of the remaining gap, which is about 1.6 percent per
 * frame at speed 1 and 60 fps, so the object approaches the end without ever exactly reaching it.
 */
using UnityEngine;

public class pixelLerp : MonoBehaviour
{
    public Vector2 relativeStartPos;
    public Vector2 truePos;
    public bool endHere = true;
    Vector2 end;
    public float lerpSpeed = 1;
    public bool onStart = true;
    float z;
    bool lerping;

    private void Awake()
    {
        if(onStart) Begin();
    }

    private void Update()
    {
        if (lerping) { truePos = Vector2.Lerp(truePos, end, lerpSpeed * Time.deltaTime); }
        transform.localPosition = new Vector3(truePos.x, truePos.y, z);
    }

    public void Begin()
    {
        lerping = true;
        // With endHere, the object starts offset and glides back to where it was placed; otherwise
        // it glides out to the offset.
        if (endHere) {
            truePos = (Vector2)transform.localPosition + relativeStartPos;
            end = transform.localPosition;
        }
        else {
            end = (Vector2)transform.localPosition + relativeStartPos;
            truePos = transform.localPosition;
        }
        z = transform.localPosition.z;
        transform.localPosition = new Vector3(truePos.x, truePos.y, z);
    }

    public void SetTarget(Vector2 v)
    {
        // The target is relative to the current interpolated position, not to the original end.
        end = truePos + v;

        lerping = true;
    }

    public void SetGlobalTarget(Vector2 v)
    {
        // The value is used as a local position despite the method's name.
        end = v;
        lerping = true;
    }
}
