/*
 * Carves a winding clearing through the forest and populates it, in a coroutine started from
 * Start. A cursor erases tree tiles through forestMaster. It wanders randomly or, more often the
 * farther it is from origin, follows a path from beyond the start, through start and end, and on
 * past the end. Enemies spawn near the end. The padded bounds then go to manager, trees are
 * placed, and levelIsGenerating is cleared once forestMaster reports Done.
 */
using UnityEngine;
using System.Collections;
using System;

public class forestLevelGenerator : MonoBehaviour {
	
	public GameObject allyGen;
	public GameObject unit;

	public int maxEnemies;

	public Vector2 origin;
	public Vector2 bound;
	public float minEraserRadius;
	public float maxEraserRadius;
	public float maxEraserDistance;
	public float minStartEndDistance;
	public float maxStartEndDistance;
	public LayerMask obstMask;

	public int seed;

	public float clearingRate = 1;

	private Vector2 startPos;
	private Vector2 endPos;

	// Use this for initialization
	void Awake () {
	
	}
	
	/// <summary>
	/// Generate lowers levelIsGenerating only at its very end.
	/// </summary>
	void Start () {
		loadingScreen.done = false;
		loadingScreen.levelIsGenerating = true;
		StartCoroutine(Generate());
	}

	public IEnumerator Generate () {
		// Seeds from the clock's millisecond component (0 to 999), so the clearing has at most
		// 1000 distinct layouts.
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);
		startPos = origin + UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(minStartEndDistance,maxStartEndDistance);
		// The end lies mostly opposite the start: the away-from-start direction is weighted 3 to 1
		// against a random unit direction before renormalising.
		endPos = origin + ((origin-startPos).normalized*3+UnityEngine.Random.insideUnitCircle.normalized).normalized * UnityEngine.Random.Range(minStartEndDistance,maxStartEndDistance);

		forestMaster.DestroyOverlap(startPos,maxEraserRadius,true);
		forestMaster.DestroyOverlap(endPos,maxEraserRadius,true);
		int phase = 0;

		// Swapping keeps startPos the lower of the two points, where allies and the camera are
		// placed.
		if(startPos.y > endPos.y){
			Vector2 temp = endPos;
			endPos = startPos;
			startPos = temp;
		}

		// The walk starts, and must finish, 1.3 times as far from origin as start and end, so the
		// clearing runs past both.
		Vector2 cursor = origin + (startPos-origin)*1.3f;

		// errorFlag counts iterations and caps the walk at 500.
		int errorFlag = 0;
		int spawnedUnits = 0;

		// top and low begin as the box around start and end, and grow with every erased circle.
		Vector2 top = startPos;
		Vector2 low = startPos;

		if(top.x < endPos.x){
			top.x = endPos.x;
		}else{
			low.x = endPos.x;
		}
		if(top.y < endPos.y){
			top.y = endPos.y;
		}else{
			low.y = endPos.y;
		}
		
		while((cursor-(origin + (endPos-origin)*1.3f)).magnitude > minEraserRadius && errorFlag < 500){
			errorFlag++;

			float rad = UnityEngine.Random.Range(minEraserRadius,maxEraserRadius);

			if(cursor.x + rad > top.x){
				top.x = cursor.x + rad;
			}
			if(cursor.y + rad > top.y){
				top.y = cursor.y + rad;
			}
			if(cursor.x - rad < low.x){
				low.x = cursor.x - rad;
			}
			if(cursor.y - rad < low.y){
				low.y = cursor.y - rad;
			}
			forestMaster.DestroyOverlap(cursor,rad);

			bool skip = false;

			if(!skip){
				// The chance of a path step rises with the fourth power of the cursor's distance
				// from origin, e.g. 0.0625 at half maxEraserDistance; after 350 iterations every
				// step follows the path.
				if(errorFlag>350||UnityEngine.Random.value < Mathf.Pow((cursor-origin).magnitude/maxEraserDistance,4)){
					// Phase 0 heads to start, 1 to end, 2 to the point beyond the end; each step
					// moves at most rad and snaps once within minEraserRadius.
					switch(phase){
					case 0:
						if((cursor-startPos).magnitude<minEraserRadius){
							cursor = startPos;
							phase = 1;
						}else{
							cursor = Vector3.MoveTowards(cursor,startPos,rad);
						}
						break;

					case 1:
						if((cursor-endPos).magnitude<minEraserRadius){
							cursor = endPos;
							phase = 2;
						}else{
							cursor = Vector3.MoveTowards(cursor,endPos,rad);
						}
						break;

					case 2:
						if((cursor-(origin + (endPos-origin)*1.3f)).magnitude<minEraserRadius){
							cursor = origin + (endPos-origin)*1.3f;
							phase = 3;
						}else{
							cursor = Vector3.MoveTowards(cursor,origin + (endPos-origin)*1.3f,rad);
						}
						break;

					case 3:
						skip = true;
						break;

					}
				}else{
					// Otherwise the cursor takes a random step of length rad.
					cursor+= UnityEngine.Random.insideUnitCircle.normalized*rad;
				}
			}

			if(spawnedUnits < maxEnemies){
			// Enemies spawn only where the cursor is less than half as far from the end as from
			// the start, and more likely the nearer it is to the end.
			if((cursor-endPos).magnitude*2 < (cursor - startPos).magnitude){
					if(UnityEngine.Random.value*maxStartEndDistance > (cursor - endPos).magnitude){
						GameObject temp = Instantiate(this.unit);
						temp.transform.position = cursor + UnityEngine.Random.insideUnitCircle*UnityEngine.Random.Range(0,rad*.5f);
						temp.GetComponent<unit>().repMan = enemiesPresent.GetMan(UnityEngine.Random.Range(0,50000));
						// Units placed below the start's y face up.
						temp.GetComponent<unit>().facingUp = temp.transform.position.y < startPos.y;
						temp.GetComponent<unit>().team = 1;
						spawnedUnits ++;
					}
				}
			}
			
Camera.main.transform.position = new Vector3(startPos.x,startPos.y,-150);
		}
		// Obstacle colliders near start and end are destroyed directly, in addition to the earlier
		// tile clearing.
		Collider2D[] cols = Physics2D.OverlapCircleAll(startPos,maxEraserRadius,obstMask);
		foreach(Collider2D c in cols){
			Destroy(c.gameObject);
		}
		cols = Physics2D.OverlapCircleAll(endPos,maxEraserRadius,obstMask);
		foreach(Collider2D c in cols){
			Destroy(c.gameObject);
		}

		if(errorFlag > 490){//yikes
			Debug.Log("LOTS OF ERRORS");
		}
		GameObject allies = Instantiate(this.allyGen);
		allies.transform.position = startPos;
		

		// The 72-unit padding widens manager's bounds, which LocalSetTrees reads to decide where
		// trees go.
		top.x += 72;
		top.y += 72;

		low.x -= 72;
		low.y -= 72;

		manager.SetTopLow(top,low);

		forestMaster.SetTrees();
		// Yields one frame at a time until forestMaster has placed every column.
		while(!forestMaster.Done()){
			yield return true;
		}

		Gridmap.GetGridMap().AutoCreateColliderTest();

		loadingScreen.levelIsGenerating = false;
		yield break;
	}
}
