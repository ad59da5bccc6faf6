/*
 * Scatters brush copies over a grid at load. Rows start at the snapped position and step
 * displace.x to the right until past toPoint.x. The next row then restarts at the start x,
 * displace.y further along y, and the loop ends once y drops below toPoint.y or after 10000
 * points. Each point is jittered by up to randomness and is skipped when an obstacle hitbox lies
 * within detectRadius.
 */
using UnityEngine;

public class woolbrushGen : MonoBehaviour {

	public GameObject brush;
	public float detectRadius = 24f;
	public float randomness = 5f;

	public Vector2 displace = new Vector2(16f,-16f);

	public Vector2 toPoint = new Vector2(512f,512f);

	void Awake () {

		transform.position = tools.RoundVector(transform.position);

		Vector2 currentPoint = transform.position;
		int attempts = 0;

		while(true){

			attempts ++;
			if(attempts > 10000){
				return;
			}


			AttemptSpawnAt(currentPoint + Random.insideUnitCircle * randomness);
			currentPoint = currentPoint + new Vector2(displace.x,0f);
			if(currentPoint.x > toPoint.x){
				currentPoint = new Vector2((transform.position.x), currentPoint.y + displace.y);
			}

			if(currentPoint.y < toPoint.y){
				return;
			}

		}


	}

	private void AttemptSpawnAt(Vector2 point){
		Collider2D col = Physics2D.OverlapCircle(
			(Vector2) point, 
			detectRadius, 
			(int) abilityPrefabs.inst.obstHitboxMask);

		if(col == null){
			GameObject bru = GameObject.Instantiate(brush);
			bru.transform.position = point;
			bru.transform.parent = transform;
		}

	}

}
