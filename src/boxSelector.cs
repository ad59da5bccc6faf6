/*
 * Drag-selection rectangle in world space. A press sets both corners, holding the button moves the
 * second corner, and LateUpdate draws four line sides only while the button is held.
 */
using UnityEngine;

public class boxSelector : MonoBehaviour {
	
	public Vector2 point1;
	public Vector2 point2;
	public LineRenderer top;
	public LineRenderer right;
	public LineRenderer down;
	public LineRenderer left;
	public bool active;
	
	void Update () {
		if (FInput.GetMouseButtonDown(0)) {
			point1 = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
			point2 = point1;
		}
		
		// active is false on any frame the button is up, which hides the rectangle right after
		// release.
		active = FInput.GetMouseButton(0);
		if (active) {
			point2 = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		}
	}
	
	void LateUpdate() {
		top.enabled = active;
		right.enabled = active;
		down.enabled = active;
		left.enabled = active;
		
		if (active) {
			float x1 = point1.x;
			float y1 = point1.y;
			float x2 = point2.x;
			float y2 = point2.y;
			
			// Each side runs between two corners and is shifted one unit along its own axis: top
			// and down in x, right and left in y, with each pair shifted in opposite directions.
			top.SetPositions(new Vector3[] {point1 + new Vector2(-1,0),   new Vector2(x2,y1) + new Vector2(-1,0)});
			right.SetPositions(new Vector3[]   {new Vector2(x2,y1) + new Vector2(0,1),         point2 + new Vector2(0,1)});
			down.SetPositions(new Vector3[] {point2 + new Vector2(1,0),   new Vector2(x1,y2) + new Vector2(1,0)});
			left.SetPositions(new Vector3[]    {new Vector2(x1,y2) + new Vector2(0,-1),       point1 + new Vector2(0,-1)});
		}
	}
}
