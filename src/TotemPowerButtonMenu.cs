/*
 * Labels a menu button with its own object name in lower case and puts the matching Totem Powers
 * sprite from Resources on its Power and Power2 images, at start or on each Refresh call.
 */
using UnityEngine;

public class TotemPowerButtonMenu : MonoBehaviour {

	TextMesh tex;

	// Use this for initialization
	void Start () {
		Refresh();
	}

	public void Refresh() {
		Transform child = transform.Find("Text");
		if (child != null) {
			TextMesh tex = child.GetComponent<TextMesh>();
			tex.text = gameObject.name.ToLower();
		}

		Sprite sprite = Resources.Load<Sprite>("Totem Powers/" + gameObject.name.ToLower());
		transform.Find("Power").GetComponent<SpriteRenderer>().sprite = sprite;
		transform.Find("Power2").GetComponent<SpriteRenderer>().sprite = sprite;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
