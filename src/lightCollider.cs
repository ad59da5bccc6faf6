/*
 * Tracks light sources in a static array so InLight can test whether a point is lit. Each light
 * eases its scale toward zero or one depending on active. Casting and CastRadius read that scale,
 * so a light that is switching off shrinks its lit area gradually rather than cutting out at once.
 */
using UnityEngine;

public class lightCollider : MonoBehaviour {
	public static lightCollider[] allLight;
	public static int numLights = 0;
	public float radius;
	public bool active = true;
	private bool prevActive = true;
	public float lerpSpeed = 12f;
	void Awake(){
		radius = GetComponent<CircleCollider2D>().radius;
	}
	void Start(){
		// The array is recreated whenever the count is zero, which is what happens after
		// lightingEngine.Awake resets it for a new scene.
		if (numLights == 0){
			allLight = new lightCollider[1000];
		}
		// Registration stops above 990 entries, and the component removes itself instead of being
		// stored.
		if (numLights > 990){
			Destroy(this);
			return;
		}
		allLight[numLights] = this;
		numLights++;
		lightingEngine.RequestLampCircle(this);
	}
	void Update(){
		if (!active){
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.zero,Time.deltaTime * lerpSpeed);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,Vector3.one,Time.deltaTime * lerpSpeed);
		}
	}
	public bool Casting(){
		// Scale (1,1,1) has magnitude about 1.73. A light counts as casting until it has shrunk
		// almost to nothing.
		return transform.localScale.magnitude > 0.01f;
	}
	public float CastRadius(){
		// For example, a radius of 3 at scale 0.5 lights a circle of radius 1.5.
		return radius * transform.localScale.x;
	}
	/// <summary>
	/// A point is lit only if it lies strictly inside the cast radius of some active, casting
	/// light.
	/// </summary>
	public static bool InLight(Vector2 v){
		for (int i = 0;i<numLights;i++){
			if (allLight[i] == null)
				continue;
			if (!allLight[i].gameObject.activeInHierarchy)
				continue;
			if (!allLight[i].Casting())
				continue;
			if (allLight[i].CastRadius() > (v-(Vector2)allLight[i].transform.position).magnitude)
				return true;
		}
		return false;
	}
}
