using UnityEngine;

/// <summary>
/// Drifting particle with constant acceleration, drawn at whole pixels.
/// </summary>
public class chimneyParticle : MonoBehaviour {

	Vector2 truePos; //Real position

	public Vector2 initialSpeed;
	public Vector2 acceleration;

	Vector2 v;

	public float z = -100;
	// Use this for initialization
	void Start () {
		truePos = transform.position;
		v = initialSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		truePos += v * Time.deltaTime;
		v += acceleration * Time.deltaTime;
	}

	void LateUpdate() {
		// z depends on y: 100 units up adds 1 to z.
		transform.position = tools.RoundVector(truePos, z + (truePos.y * 0.01f));
	}
}
