/*
 * Hides this cover from the local player while a unit of the player's team stands in its trigger.
 * OnTriggerStay2D marks touching teams and FixedUpdate reads and clears the marks. Team numbers
 * must be below 10.
 */
using UnityEngine;

public class cover : MonoBehaviour {

	public bool[] teamVision;

	// Use this for initialization
	void Awake() {
		teamVision = new bool[10];
	}
	
	// Update is called once per frame
	void FixedUpdate() {
		if(teamVision[player.Team()]){
			GetComponent<Renderer>().enabled = false;
		}else{
			GetComponent<Renderer>().enabled = true;
		}
		for (int i = 0; i < teamVision.Length; i++) {
			teamVision[i] = false;
		}
	}
	void OnTriggerStay2D(Collider2D  c){
		unit u = c.GetComponent<unit>();
		if(u != null){
			teamVision[u.team] = true;
		}
	}
		
}
