/*
 * Plays a ring that grows from startingRadius to endRadius while its width shrinks to zero over
 * fullTime seconds, then spawns toSpawn at this position. The 65 unit-circle points are computed
 * once, with the last repeating the first so the ring closes. Each frame those points are scaled
 * by the current radius.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class PlaceDownCircle : MonoBehaviour {
	public GameObject toSpawn;
	public float startingThickness = 4, timeToSpawn = 1;
	public float startingRadius = 3, endRadius = 24;
	public float fullTime = 1.5f;
	void Start(){
		StartCoroutine(Rtn());
	}
	IEnumerator Rtn(){
		LineRenderer lr = GetComponent<LineRenderer>();
		int ps = 64;
		lr.positionCount = ps+1;
		float t = fullTime;

		float twopi = Mathf.PI*2;
		Vector3[] vectors = new Vector3[ps+1];
		float r = startingRadius;
		for(int q = 0; q <= ps; q++){
			float p = (float)q/(float)ps * twopi;
			vectors[q] = new Vector3(Mathf.Cos(p), Mathf.Sin(p), 0);
		}

		float thick = startingThickness;

		while(t > 0){
			Vector3[] vv = new Vector3[ps+1];
			for(int q = 0; q <= ps; q++){
				vv[q] = vectors[q] * r;
			}
			lr.SetPositions(vv);

			lr.SetWidth(thick, thick);

			yield return 1;
			t-= Time.deltaTime;
			thick = startingThickness * (t/fullTime);
			// For example, halfway through the default 1.5 seconds, r = 3 + 21*0.5 = 13.5 and the
			// width is 2.
			r = startingRadius + (endRadius-startingRadius) * ((fullTime-t)/fullTime);

		}
		lr.SetWidth(0, 0);
		if(toSpawn != null){
			GameObject gg = Instantiate(toSpawn);
			gg.transform.position = transform.position;
		}
	}
}
