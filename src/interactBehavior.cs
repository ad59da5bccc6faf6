using UnityEngine;

public class interactBehavior : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
