using UnityEngine;

public class garbageCollector : MonoBehaviour {

	public static float timeBetweenGC = 0.5f;
	private int timer;

	// Use this for initialization
	void Start () {
		// Only survives as a child of an fgm object; otherwise it removes itself.
		if(transform.parent == null || transform.parent.GetComponent<fgm>() == null){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Counts frames, not seconds, so it collects about every 31 frames; timeBetweenGC is not
		// read here.
		timer--;
		if(timer < 0){
			System.GC.Collect();
			timer = 30;
		}
	}
}
