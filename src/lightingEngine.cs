/*
 * Sets the darkness overlay colour and spawns vision and lamp circles for maps with poor
 * visibility. Update copies setColor onto both sprites only when it changes, and keeps each
 * sprite's own alpha. Awake resets the light count so that lightCollider starts a fresh registry
 * in each scene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class lightingEngine : MonoBehaviour {
	public SpriteRenderer upper,lower;

	public Color setColor = Color.black;
	Color prevColor = Color.white;
	public static lightingEngine inst;
	void Awake(){
		lightCollider.numLights = 0;
		inst = this;
	}
	void Update(){
		if (prevColor != setColor){
			prevColor = setColor;
			upper.color = new Color(setColor.r,setColor.g,setColor.b,upper.color.a);
			lower.color = new Color(setColor.r,setColor.g,setColor.b,lower.color.a);
		}

	}
	public static void RequestVisionCircle(unit u){
		// No circle is spawned when the map has normal visibility.
		if (!mapInfo.inst.poorVisibility)
			return;
		GameObject g = Instantiate(Resources.Load("lightingEngine/visionCircle")) as GameObject;
		g.GetComponent<lighting_friendlyVision>().parent = u;
	}
	public static void RequestLampCircle(lightCollider l){
		// This guard lets lights register before any map info exists.
		if (mapInfo.inst == null)
			return;
		if (!mapInfo.inst.poorVisibility)
			return;
		GameObject g = Instantiate(Resources.Load("lightingEngine/lampCircle")) as GameObject;
		// The circle is placed at z 50, under the light and following it.
		g.transform.position = new Vector3(l.transform.position.x,l.transform.position.y,50f);
		g.transform.parent = l.transform;
		// The scale animation pulses between the collider radius and the radius plus one. For
		// example, radius 2 gives scales (2,2,1) and (3,3,1).
		g.GetComponent<scaleAnim>().scales[0] = new Vector3(l.GetComponent<CircleCollider2D>().radius,l.GetComponent<CircleCollider2D>().radius,1f);
		g.GetComponent<scaleAnim>().scales[1] = new Vector3(l.GetComponent<CircleCollider2D>().radius + 1f,l.GetComponent<CircleCollider2D>().radius + 1f,1f);
	}
}
