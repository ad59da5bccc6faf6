using UnityEngine;

/// <summary>
/// Both methods are empty, so this component does nothing.
/// </summary>
public class betterMoveCircle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
