/*
 * On Start, draws a road of jittered blips along a static path from loc1 to loc2 and keeps that
 * path's points in points.
 */
using UnityEngine;

public class sampleRoad : MonoBehaviour {

	public GameObject roadBlip;
	public Color roadColor;

	public mapLocationOLD loc1;
	public mapLocationOLD loc2;
	
	public Vector2[] points;
	// Use this for initialization
	void Start () 
	{
		path2D path = Pathfinder.GetStaticPath2D(loc1.transform.position, loc2.transform.position);
		this.points = path.points;
		
		Vector2 curPos = loc1.transform.position;
		
		while(Vector2.Distance(curPos, loc2.transform.position) > 5f)
		{
			Vector2 next = path.NextPoint();
			
			// Each step moves 0.5 toward the next point plus up to 0.5 of random offset and places
			// a blip at the rounded position, until within 1 of that point; the outer loop ends
			// within 5 of loc2.
			while(Vector2.Distance(curPos, next) > 1f)
			{
				curPos = Vector2.MoveTowards(curPos, next, 0.5f);
				curPos += Random.insideUnitCircle * 0.5f;
				
				GameObject newBlip = Object.Instantiate(roadBlip) as GameObject;
				newBlip.GetComponent< SpriteRenderer >().color = roadColor;
				newBlip.transform.position = new Vector3(Mathf.Round(curPos.x), Mathf.Round(curPos.y), 20f);
				newBlip.transform.parent = this.transform;
			}
		}
}
}
