/*
 * Places four edge sprites just outside the manager's map bounds, colours them, and tags their
 * child colliders as edgeOfMap. It re-places them whenever the bounds change.
 */
using UnityEngine;

public class boundShadow : MonoBehaviour {

	public Color boundColor = Color.black;
	
	public SpriteRenderer right; //top - right
	public SpriteRenderer up;    //up <
	public SpriteRenderer left;  //bottom - left
	public SpriteRenderer down;  //down >
	Vector2 top;
	Vector2 low;
	
	// Use this for initialization
	void Start () {
		Adjust();
		
		//tag all the colliders
		right.GetComponentInChildren<Collider2D>().gameObject.tag = "edgeOfMap";
		up.GetComponentInChildren<Collider2D>().gameObject.tag = "edgeOfMap";
		left.GetComponentInChildren<Collider2D>().gameObject.tag = "edgeOfMap";
		down.GetComponentInChildren<Collider2D>().gameObject.tag = "edgeOfMap";
	}
	
	void Adjust() {
		//adjust the sprites
		top = manager.topBound;
		low = manager.lowBound;
		
		// right's x scale is the offset for all four edges. With top.x 500 and scale 20, the right
		// edge sits at x 520.
		float dis = right.transform.localScale.x;
		
		right.transform.position = new Vector3(top.x + dis, 0, -25);
		up.transform.position = new Vector3(0, top.y + dis, -25);
		left.transform.position = new Vector3(low.x - dis, 0, -25);
		down.transform.position = new Vector3(0, low.y - dis, -25);
		
		right.color = boundColor;
		up.color = boundColor;
		left.color = boundColor;
		down.color = boundColor;
	}
	
	// Update is called once per frame
	void Update () {
		// The cached bounds are compared each frame, so Adjust only runs after the manager's
		// bounds move.
		if (top != manager.topBound || low != manager.lowBound) {
			Adjust();
		}
	}
}
