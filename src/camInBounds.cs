/*
 * Clamps this camera so its view, or only its centre when onlySampleCenter is set, stays within
 * the manager's bounds. Adjust is public and does nothing while the component is disabled. After a
 * snap it copies the new position to camScript's truePos.
 */
using UnityEngine;

public class camInBounds : MonoBehaviour {
	
	Vector2 bound;
	public bool onlySampleCenter = true;
	
	void Start () {
		Reset();	
	}
	
	void Reset() {
		// bound is the offset from the camera centre to the screen's top-right corner in world
		// units.
		bound = (Vector2)GetComponent<Camera>().ScreenToWorldPoint(new Vector2(Screen.width,Screen.height))
				- (Vector2)transform.position;
	}
	
	public void Adjust() {
		if (!enabled) {return;}
		
		Reset();
		// With a zero bound only the centre point is clamped.
		if (onlySampleCenter) {bound = Vector2.zero;}
		
		float z = transform.position.z;
		
		Vector2 top = manager.topBound;
		Vector2 bot = manager.lowBound;
		
		Vector2 upcam = bound + (Vector2)transform.position;
		Vector2 downcam = (Vector2)transform.position - bound;
		
		bool snapped = false;
		
		if (upcam.x > top.x) {
			// The two-argument Vector3 sets z to 0; the z saved above is put back afterwards.
			transform.position = new Vector3(top.x - bound.x,    transform.position.y);
			snapped = true;
		}
		if (upcam.y > top.y) {
			transform.position = new Vector3(transform.position.x,    top.y - bound.y);
			snapped = true;
		}
		// Low bounds are checked after high ones, so they win when the view is larger than the
		// map. For example, with top.x 100, bot.x -50 and bound.x 200, x goes first to -100 and
		// then to 150.
		if (downcam.x < bot.x) {
			transform.position = new Vector3(bot.x + bound.x,    transform.position.y);
			snapped = true;
		}
		if (downcam.y < bot.y) {
			transform.position = new Vector3(transform.position.x,    bot.y + bound.y);
			snapped = true;
		}
		
		upcam = bound + (Vector2)transform.position;
		downcam = (Vector2)transform.position - bound;
		
		if (upcam.x > top.x) {
			bound.x = top.x - transform.position.x;
		}
		if (upcam.y > top.y) {
			bound.y = top.y - transform.position.y;
		}
		if (downcam.x < bot.x) {
			bound.x = transform.position.x - bot.x;
		}
		if (downcam.y < bot.y) {
			bound.y = transform.position.y - bot.y;
		}
		
		transform.position = new Vector3(transform.position.x,transform.position.y,z);
		
		// Copying the position only on a snap keeps camScript from moving the camera straight back
		// out of bounds.
		if (GetComponent<camScript>() != null && snapped) {
			GetComponent<camScript>().truePos = transform.localPosition;
		}
	}
}
