/*
 * Drives a horizontal slider whose stored value lies directly between min and max and is saved
 * under playerPrefString. While the menu button is pressed, the mouse x in local space is mapped
 * between minX and maxX, clamped, scaled into min..max and saved at once. The selector is then
 * placed from the stored value, and OnEnable reloads it from PlayerPrefs, so the slider shows the
 * saved setting each time it appears.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class Options_Slider : MonoBehaviour {
	public string playerPrefString;
	private float currentPortion;
	public float min = 0.4f;
	public float max = 10f;
	public float defaultAmt = 1f;
	public float minX, maxX;
	menuButton mb;
	public SpriteRenderer selector;
	float vvv;
	void Awake(){
		mb = GetComponent<menuButton>();
	}
	void Start(){
	}
	void OnEnable(){
		Get ();
	}
	void Update(){
		if(mb.ClickOn() || mb.Click()){
			vvv += Time.deltaTime * 4;
			Vector3 mouseInButtonSpace = mb.Cam().ScreenToWorldPoint(FInput.mousePosition);
			mouseInButtonSpace = transform.InverseTransformPoint(mouseInButtonSpace);
			float x = mouseInButtonSpace.x;
			float port = (x - minX)/(maxX-minX);
			port = Mathf.Clamp01(port);

			// For example, with min 0.4 and max 10 and the mouse halfway between minX and maxX,
			// 0.4 + 9.6*0.5 = 5.2 is stored.
			port = min + (max-min)*port;
			currentPortion = port;

			Set ();
		}else{
			vvv -= Time.deltaTime * 4;
		}

		float normal = (currentPortion-min)/(max-min);
		normal = Mathf.Clamp(normal, 0f, 1f);
		vvv = Mathf.Clamp(vvv, 0, 1);
		Vector3 lp = selector.transform.localPosition;
		lp.x = minX + (maxX-minX)*normal;
		selector.transform.localPosition = lp;
	}
	void Set(){
		float newV = min + (max-min)*currentPortion;
		PlayerPrefs.SetFloat(playerPrefString, currentPortion);
	}
	void Get(){
		float v = PlayerPrefs.GetFloat(playerPrefString, defaultAmt);
		if(v < 0){
			v = defaultAmt;
		}
		currentPortion = v;
		
		Vector3 lp = selector.transform.localPosition;
		float normal = (currentPortion-min)/(max-min);
		normal = Mathf.Clamp(normal, 0f, 1f);
		lp.x = minX + (maxX-minX)*normal;
		selector.transform.localPosition = lp;
	}
}
