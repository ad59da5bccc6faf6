/*
 * After a one-second delay, looks each frame for an object named LOGAN, gives it a propellos
 * weapon and a vulnerary consumable, then destroys itself.
 */
using UnityEngine;

public class giveLoganItems : MonoBehaviour {

	float t=1;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		t -= Time.deltaTime;
		
		if(t > 0)return;
		
		GameObject g  = GameObject.Find("LOGAN");
		if(g != null){
			g.GetComponent<unit>().currentWeapon = new propellos();
			g.GetComponent<unit>().currentWeapon.Refresh();
			g.GetComponent<unit>().currentConsumable = new vulnerary();
			g.GetComponent<unit>().currentConsumable.Refresh();
			Debug.Log("This happened");
			Destroy(gameObject);
		}
	}
}
