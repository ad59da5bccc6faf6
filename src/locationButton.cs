/*
 * A map hotspot that brightens under the mouse and loads the scene named by mapCallString on left
 * click.
 */
using UnityEngine;

public class locationButton : MonoBehaviour {
	public string mapCallString,name;
	bool active;
	public TextMesh title;
	public Sprite highlight,regular;
	float a;
	// Use this for initialization
	void Start () {
		title.text = name;
	}
	// Update is called once per frame
	void Update () {
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		active = GetComponent<Collider2D>().OverlapPoint(mousePos);
		// An open system menu blocks hover and clicks.
		if (systemMenu.active)
			active = false;
		title.color = new Color(1f,1f,1f,a);
		// The sprite alpha is 0.3 + 0.7a. At a = 0.5 it is 0.65.
		GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,.3f+a*.7f);
		if (active){
			// At 4 per second, a full fade takes 0.25 s.
			a += Time.deltaTime * 4;
			if (a > 1f)
				a = 1f;
			GetComponent<SpriteRenderer>().sprite = regular;
			if (FInput.GetMouseButtonDown(0)){
				loadingScreen.LoadLevel(-1,mapCallString);
			}
		}
		else {
			a -= Time.deltaTime * 4;
			if (a < 0f)
				a = 0f;
			GetComponent<SpriteRenderer>().sprite = regular;
		}
	}
}
