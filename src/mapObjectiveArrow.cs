/*
 * Points an edge-of-screen arrow toward an off-screen target. The camera view is taken as
 * orthographicSize high and 16/9 of that wide on each side of centre. While the target lies inside
 * that view the arrow is hidden. Otherwise the arrow sits 24 units inside the view edge along the
 * target's direction, bobs up and down, and shows a frame picked by angle.
 */
using UnityEngine;

public class mapObjectiveArrow : MonoBehaviour {

	public GameObject pointTo;
    public Camera cam;
    public Sprite[] frames;
    /// <summary>
    /// Bob timer counting down from 1 second; below 0.5 the arrow is drawn one unit higher.
    /// </summary>
    private float t = 1;

    void Start () {
        if (cam == null) {
            cam = Camera.main;
        }
	}
	
	// Update is called once per frame
	void Update () {
        Vector2 delta = pointTo.transform.position - cam.transform.position;
        if (delta.x < cam.orthographicSize*16/9 && 
            delta.x > -cam.orthographicSize * 16 / 9 &&
            delta.y < cam.orthographicSize &&
            delta.y > -cam.orthographicSize)
        {
            GetComponent<Renderer>().enabled = false;
        } else {
            GetComponent<Renderer>().enabled = true;
            Vector2 pos = (Vector2)pointTo.transform.position - (Vector2)cam.transform.position;
            pos = pos.normalized;
            Vector2 outPos = Vector2.zero;
            // Chooses the side or top/bottom edge by comparing slope with 16:9, then pins the
            // arrow 24 units inside that edge. The slope is compared by magnitude, so every
            // quadrant picks the nearer edge.
            if (Mathf.Abs(pos.x) > 1.7777778f * Mathf.Abs(pos.y)) {
                if (pos.x > 0)
                {
                    // With orthographicSize 90 the inset half-sizes are 136 and 66. A direction of
                    // (1, 0.2) has a slope under 9/16, so the arrow lands at (136, 27.2).
                    outPos = new Vector2(cam.orthographicSize * 16 / 9-24, (cam.orthographicSize * 16 / 9 - 24) * pos.y / pos.x);
                } else
                {
                    outPos = new Vector2(-(cam.orthographicSize * 16 / 9 - 24), -(cam.orthographicSize * 16 / 9 - 24) * pos.y / pos.x);
                }
            } else
            {
                if (pos.y>0)
                {
                    outPos = new Vector2((cam.orthographicSize - 24) * pos.x / pos.y,  cam.orthographicSize - 24);
                } else
                {
                    outPos = new Vector2(-(cam.orthographicSize - 24) * pos.x / pos.y, - (cam.orthographicSize - 24));
                }
            }
            t -= Time.deltaTime;
            if (t < 0)
            {
                t = 1;
            }
            if (t < 0.5f)
            {
                transform.position = tools.RoundVector((Vector2)cam.transform.position + outPos + new Vector2(0, 1), -50);
            }
            else
            {
                transform.position = tools.RoundVector((Vector2)cam.transform.position + outPos, -50);
            }
            GetComponent<SpriteRenderer>().sprite = frames[tools.TrueAngleInt(pos, 16)];
        }
	}
}
