using UnityEngine;

/// <summary>
/// What can be seen from this object. DoRefresh casts numRays rays evenly around it, each stopped
/// by the first collider on sightMask or at viewRadius, and shapes the PolygonCollider2D here to
/// the ends of the rays. SeeByTag tests tagged objects against that shape; SetStatus tints the
/// renderer here, if there is one, for the idle or alerted look.
/// </summary>
public class LineOfSight : MonoBehaviour {
	public enum Status { Idle, Alerted }

	public float viewRadius = 1000f;
	public int numRays = 90;
	public LayerMask sightMask;

	public Color idleColor = new Color(1f, 1f, 1f, 0.25f);
	public Color alertedColor = new Color(1f, 0f, 0f, 0.25f);

	PolygonCollider2D pcol;

	void Awake () {
		pcol = GetComponent<PolygonCollider2D>();
		if (pcol == null) {
			pcol = gameObject.AddComponent<PolygonCollider2D>();
		}
		pcol.isTrigger = true;
	}

	// Refreshed every frame so the view follows its owner.
	void Update () {
		DoRefresh();
	}

	public PolygonCollider2D DoRefresh () {
		Vector2 origin = transform.position;
		Vector2[] points = new Vector2[numRays];
		for (int i = 0; i < numRays; i++) {
			float angle = i * 2f * Mathf.PI / numRays;
			Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			Vector2 end = origin + dir * viewRadius;
			RaycastHit2D hit = Physics2D.Raycast(origin, dir, viewRadius, sightMask);
			if (hit.collider != null) {
				end = hit.point;
			}
			points[i] = transform.InverseTransformPoint(end);
		}
		pcol.points = points;
		return pcol;
	}

	public void SetStatus (Status s) {
		Renderer r = GetComponent<Renderer>();
		if (r == null) {
			return;
		}
		if (s == Status.Alerted) {
			r.material.color = alertedColor;
		} else {
			r.material.color = idleColor;
		}
	}

	/// <summary>
	/// True when any active object with the tag stands inside the current view.
	/// </summary>
	public bool SeeByTag (string tag) {
		foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag)) {
			if (pcol.OverlapPoint(g.transform.position)) {
				return true;
			}
		}
		return false;
	}
}
