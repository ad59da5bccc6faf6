using UnityEngine;

public class SystemButton : MonoBehaviour {

	/// <summary>
	/// Static flag that stays true once any system button is released; it is never reset here.
	/// </summary>
	public static bool clicked = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<menuButton>().ClickOff()) {
			clicked = true;
		}
	}
}
