using UnityEngine;

/// <summary>
/// Carries no fields and runs nothing in Start or Update.
/// </summary>
public class colorSetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
