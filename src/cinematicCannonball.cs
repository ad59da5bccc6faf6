/*
 * Moves toward target at speed units per second; once the remaining distance is shorter than one
 * frame's move, it spawns an explosion at the target and destroys itself.
 */
using UnityEngine;

public class cinematicCannonball : MonoBehaviour {
	public Vector3 target;
	public GameObject explosionPrefab;
	
	public float speed = 100f;
	
	// Update is called once per frame
	void Update () {
		if ((target - transform.position).magnitude < speed * Time.deltaTime) {
			GameObject g = Instantiate(explosionPrefab);
			g.transform.position = target;
			Destroy(this.gameObject);
		}
		else {
			transform.position = Vector3.MoveTowards (transform.position, target, Time.deltaTime * speed);
		}
	}
}
