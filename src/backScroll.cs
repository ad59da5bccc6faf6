/*
 * Scrolls an object sideways in local space at speed and wraps it across a band from -range to
 * range, drawing it at whole units. For example, with range 400 and moving right, x 401 becomes
 * -399.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class backScroll : MonoBehaviour
{
    public float speed;
    public bool right;
    Vector2 truePos;
    public float range = 400;
    public bool codeRangeOverride=false;
    float codeRange = 720f;
    // Start is called before the first frame update
    void Start()
    {
        // Resets time scale to 1, so this object's scene always starts at normal speed.
        Time.timeScale = 1;
        truePos = transform.localPosition;
        if (codeRangeOverride)
        {
            range = codeRange;
        }
    }
    // Update is called once per frame
    private void Update()
    {
        if (right)
        {
            truePos += new Vector2(speed*unit.dt(), 0);
            if (truePos.x > range)
            {
                // The wrap also sets y to 0.
                truePos = new Vector2(truePos.x - range * 2, 0);
            }
        }
        else
        {
            truePos -= new Vector2(speed * unit.dt(), 0);
            if (truePos.x < -range)
            {
                truePos = new Vector2(truePos.x + range * 2, 0);
            }
        }
    }
    private void LateUpdate()
    {
        // Only the drawn position is rounded; truePos keeps fractions so slow speeds still build
        // up movement.
        transform.localPosition = new Vector3(Mathf.Round(truePos.x), Mathf.Round(truePos.y),transform.localPosition.z);
    }
}
