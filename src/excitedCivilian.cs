/*
 * Makes a civilian hop by changing its peaceDrawer body height. With the defaults, each cycle is
 * two 0.4 s hops followed by a 3 s pause.
 */
using UnityEngine;
using System.Collections;

public class excitedCivilian : MonoBehaviour {
	
	peaceDrawer pd;
	
	public float timeBetweenHops = 3f;
	public float hopUp = 0.2f;
	public float hopDown = 0.2f;
	public float hopHeight = 2f;
	public int numHops = 2;
	// Use this for initialization
	void Start () {
		pd = GetComponent<peaceDrawer>();
		StartCoroutine(Routine());
	}
	
	IEnumerator Routine()
	{
		// A random start within one full cycle (3.8 s with the defaults) keeps separate civilians
		// from hopping in step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f,timeBetweenHops + (hopUp+hopDown)*numHops));
		while(true)
		{
			// The base height is read again each cycle and restored after every hop.
			float og = pd.drawBodyHeight;
			for(int a = 0; a < numHops; a ++)
			{
				pd.drawBodyHeight = og + hopHeight; 
				yield return new WaitForSeconds(hopUp);
				pd.drawBodyHeight = og;
				yield return new WaitForSeconds(hopDown);
			}
			yield return new WaitForSeconds(timeBetweenHops);
		}
	}
}
