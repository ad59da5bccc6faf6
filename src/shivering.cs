/*
 * Jitters the object inside radius around its starting local position, at a fixed interval, for as
 * long as it exists.
 */
using UnityEngine;
using System.Collections;

public class shivering : MonoBehaviour 
{
	public float radius = 1f;
	public float timeBetweenShiver = 0.05f;

	void Start () 
	{
		StartCoroutine( ShiverRoutine() );
	}
	
	IEnumerator ShiverRoutine()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = pos + (Vector3)Random.insideUnitCircle * radius;

		while(true)
		{
			yield return new WaitForSeconds(timeBetweenShiver);
			// Each step waits the interval and then one more frame before it moves the object
			// again.
			yield return 1;
			transform.localPosition = pos + (Vector3)Random.insideUnitCircle * radius;
		}
	}
}
