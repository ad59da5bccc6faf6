/*
 * Sways an object along x, between its start x and start x + range. A random push, clamped to [0,
 * windSpeed], accelerates it, while a pull back grows with the square of the offset. Reaching
 * either end clamps the position and zeroes the velocity. Start also copies this windSpeed to
 * every windMover in its children. The static movePos holds the offset of whichever instance
 * updated last.
 */
using UnityEngine;

public class windMover : MonoBehaviour {

	public float windSpeed=1f;
	public float range = 3f;
	public bool calculateZ;
	private Vector2 home;
	private Vector2 truePos;
	public float pushChangeSpeed = 1f;
	public float velocityChangeSpeed = 1f;

	public static Vector2 movePos;

	private float velocity;
	private float push;
	private float maxPushBack;

	void Start () {

		windMover[] m = GetComponentsInChildren<windMover>();
		foreach(windMover w in m){
			w.windSpeed = windSpeed;
		}

		push = Random.Range(0,windSpeed);
		maxPushBack = windSpeed;
		truePos = transform.position;
		home = transform.position;
		velocity = 0f;

		movePos = Vector2.zero;
	}
	
	void Update () {

		push += Random.Range(-Time.deltaTime*pushChangeSpeed,Time.deltaTime*pushChangeSpeed);

		// Example: with range 3 and offset 1.5, pushBack is windSpeed·0.25. At the full range it
		// equals windSpeed, which is the largest push possible.
		float pushBack = maxPushBack * Mathf.Pow((truePos.x-home.x)/range,2f);

		if(push > windSpeed){
			push = windSpeed;
		}
		if(push < 0){
			push = 0;
		}

		velocity += (push - pushBack) * Time.deltaTime * velocityChangeSpeed;
		truePos += new Vector2(velocity, 0) * Time.deltaTime;

		if(truePos.x > home.x + range){
			truePos = new Vector2(home.x + range, truePos.y);
			velocity = 0;
		}
		if(truePos.x < home.x){
			truePos = new Vector2(home.x, truePos.y);
			velocity = 0;
		}

		movePos = truePos - home;

	}

	void LateUpdate(){
		float Z = transform.position.z;
		if(calculateZ){
			Z = 0.01f * truePos.y;
		}
		transform.position = new Vector3(truePos.x, truePos.y, Z);
	}
}
