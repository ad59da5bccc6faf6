/*
 * Each fixed step speeds the arrow up toward a speed of 10000 at acc per second and grows scale by
 * scaleIncrease per second. The collider, trail width and collision radius all widen by that same
 * factor.
 */
using UnityEngine;

public class snipeBeam : MonoBehaviour {
	float scale = 1;
	Vector3 big = new Vector3(1000, 1000, 1000);
	arrow a;
	public TrailRenderer tr;
	float originalBoxScale;
	float originalTrailWidth;

    BoxCollider2D col;

    public float acc = 25;
    public float scaleIncrease = 1;

	void Awake(){
		a = GetComponent<arrow>();
        col = GetComponent<BoxCollider2D>();
        originalBoxScale = col.size.x;

        originalTrailWidth = tr.startWidth;
	}
	void FixedUpdate(){
		a.velocity = Vector2.MoveTowards(a.velocity, a.velocity.normalized*10000, acc * unit.fdt());
		scale += scaleIncrease * unit.fdt();
        col.size = new Vector2(scale, scale) * originalBoxScale;
        if (tr != null){
		    tr.startWidth = originalTrailWidth * scale;
		    tr.endWidth = originalTrailWidth * scale;
            // Trail time grows with the square root of scale; for example, scale 4 gives 0.1 s.
            tr.time = Mathf.Sqrt(scale) * 0.05f;
        }
		a.radiusForCollision = scale * originalBoxScale/2;
	}
}
