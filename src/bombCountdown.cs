/*
 * Shows remaining seconds as height over vertical speed, rounded to a whole number: height 30
 * falling at -10 shows 3.
 */
using UnityEngine;

public class bombCountdown : MonoBehaviour {
	public particleBouncer bs;
	
	void Update () {
		float t = Mathf.Abs(bs.GetH()/bs.GetHV());
		
		GetComponent<TextMesh>().text = t.ToString("0");
	}
}
