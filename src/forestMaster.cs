/*
 * Keeps a grid of forest tiles and marks tiles as cleared through DestroyOverlap. SetTrees then
 * spawns a jittered spruce on each unmarked tile inside manager's padded bounds, one column per
 * frame, and raises Done when finished. Awake must run first, since it sets the static inst used
 * by the static calls and sizes the grid.
 */
using UnityEngine;
using System.Collections;

public class forestMaster : MonoBehaviour {
	
	public GameObject[] spruces;

	public bool[,] noTree;

	public Vector2 tileDim;

	public static forestMaster inst;

	public Vector2 origin;
	public Vector2 dimension;

	private static bool done;

	private int width;
	private int height;

	// Use this for initialization
	void Awake () {
		
		inst = this;

		// Partial tiles are dropped, e.g. a width of 1000 with 64-wide tiles gives 15 columns.
		width = Mathf.FloorToInt(dimension.x/tileDim.x);
		height = Mathf.FloorToInt(dimension.y/tileDim.y);

		noTree = new bool[width,height];

	}
	
	void Start () {

	}

	public static void SetTrees(){
		inst.StartCoroutine(inst.LocalSetTrees());
		done = false;
	}

	public IEnumerator LocalSetTrees(){
		for(int x = 0; x < width; x++){
			for(int y = 0; y < height; y++){
				if(!noTree[x,y]){
					Vector2 temp = origin + new Vector2(x*tileDim.x+tileDim.x/2,y*tileDim.y+tileDim.y/2);
					if(tools.BetweenVectors(temp,manager.lowBound+new Vector2(-256,-256),manager.topBound+new Vector2(256,192))){
						GameObject treeTemp = Instantiate(spruces[Random.Range(0,spruces.Length-1)],temp+new Vector2(Random.Range(-tileDim.x/2+4,tileDim.x/2-4),Random.Range(-tileDim.y/2+4,tileDim.y/2-4)),Quaternion.identity);
						treeTemp.transform.parent = transform;
					}
				}
			}
			yield return true;
		}

		done = true;
		yield break;
	}

	public static void DestroyOverlap(Vector2 center, float radius, bool b = false){
		inst.LocalDestroyOverlap(center,radius,b);
	}
	public static bool Done(){
		return done;
	}

	public void LocalDestroyOverlap(Vector2 center, float radius, bool b){
		
		// The test centre is shifted 48 units down before measuring.
		center.y -= 48;

		for(int x = 0; x < width; x++){
			for(int y = 0; y < height; y++){
				if(!noTree[x,y]){
					Vector2 temp = origin + new Vector2(x*tileDim.x+tileDim.x/2,y*tileDim.y+tileDim.y/2);
					// Subtracting the tile diagonal clears any tile whose centre lies within
					// radius plus that diagonal.
					if((temp-center).magnitude - tileDim.magnitude < radius){
						noTree[x,y] = true;
					}
				}
			}
		}
	}
}
