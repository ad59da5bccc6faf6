/*
 * Drops shells at random intervals of minTime to maxTime seconds around randomly chosen spots;
 * radius must have an entry for every spot.
 */
using UnityEngine;

public class uhrShelling : MonoBehaviour {
	public GameObject shell;
	public GameObject[] spots;
	public float[] radius;
	public LayerMask obstMask;
	public float minTime = 2;
	public float maxTime = 8;

	float t;

	void Start() {
		// Seeds Unity's random generator from the clock's seconds and milliseconds, a value from 0
		// to 59999.
		Random.InitState(System.DateTime.Now.Millisecond + System.DateTime.Now.Second * 1000);
		t = Random.Range(minTime, maxTime);
	}

	void Update() {
		t -= Time.deltaTime;
		if (t <= 0) {
			t = Random.Range(minTime, maxTime);
			int n = Random.Range(0, spots.Length);
			Vector2 v = spots[n].transform.position;
			v += Random.insideUnitCircle * radius[n];
			int count = 0;
			// A point within 1 unit of an obstacle is re-picked from a new spot; after 26 failed
			// re-picks this interval is skipped, since the timer was already reset.
			while (Physics2D.OverlapCircle(v, 1, obstMask) != null) {
				n = Random.Range(0, spots.Length);
				v = spots[n].transform.position;
				v += Random.insideUnitCircle * radius[n];
				count++;
				if (count > 25) {
					return;
				}
			}
			GameObject sh = Instantiate(shell) as GameObject;
			// The shell starts shifted along its initialVelocity by initialH / initialHV; for
			// example, velocity (10, 0), initialH 50 and initialHV 25 give an offset of (20, 0).
			sh.transform.position = v + (Vector2)sh.GetComponent<uhrShell>().initialVelocity * (sh.GetComponent<uhrShell>().initialH / sh.GetComponent<uhrShell>().initialHV);
		}
	}
}
