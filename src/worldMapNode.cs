/*
 * Registers each node in a shared static array of 1000 slots in Awake. In Start, every registered
 * node within 24 units, up to seven, is stored as adjacent, and Adjacent returns that list. All
 * nodes must have run Awake before any Start for the scan to see them. When the application is not
 * playing, Update recomputes the list.
 */
using UnityEngine;

public class worldMapNode : MonoBehaviour {

	public static int numNodes = 0;
	public static worldMapNode[] allNodes = null;

	private worldMapNode[] adjacentNodes;
	private int numAdjacentNodes;
	private bool added = false;

	void Awake () {
		GetComponent<SpriteRenderer>().enabled = false;
		if(numNodes==0){
			allNodes = new worldMapNode[1000];
		}

		allNodes[numNodes] = this;
		numNodes ++;
		added = true;
	}

	void Start(){
		GetAdjacents ();
	}
	
	void Update () {
		if(!Application.isPlaying){
			GetAdjacents();
		}
	}

	protected void GetAdjacents(bool fork=false){

		adjacentNodes = new worldMapNode[10];

		float d = 1000000;

		worldMapNode adj = null;

		for(int i = 0; i < numNodes; i ++){

			if(numAdjacentNodes >= 7){
				break;
			}

			// The node itself is at distance 0, so it counts among its own adjacents.
			if((allNodes[i].transform.position - transform.position).magnitude < 24){
				adjacentNodes[numAdjacentNodes] = allNodes[i];
				numAdjacentNodes ++;
			}
		}

		// Copies into an array of exactly numAdjacentNodes entries.
		worldMapNode[] temp = adjacentNodes;
		adjacentNodes = new worldMapNode[numAdjacentNodes];
		for(int i = 0; i < numAdjacentNodes; i ++){
			adjacentNodes[i] = temp[i];
		}
	}

	private void GetTwoAdjacents(){
		worldMapNode adj = null;
		worldMapNode adj2 = null;

		float closest = -1;
		float closest2 = -1;

		for(int i = 0; i < numNodes; i ++){
			worldMapNode potAdj = allNodes[i];

			if(potAdj == this){
				continue;
			}

			float d = Vector2.Distance(potAdj.transform.position, transform.position);
			if(potAdj is mapLocation){
				// mapLocations are treated as 10 units closer. For example, a location at 25
				// (scored 15) beats a plain node at 20.
				d -= 10f;
				if(d < 0){
					d = 0;
				}
			}

			if(closest==-1){
				adj = potAdj;
				closest = Vector2.Distance(potAdj.transform.position, transform.position);
			}else{
				

				if(closest > d){
					adj = potAdj;
					closest = d;
				}
			}
		}

		for(int i = 0; i < numNodes; i ++){
			worldMapNode potAdj = allNodes[i];

			if(potAdj == this || potAdj == adj){
				continue;
			}
			// The second neighbour is only taken from nodes that pass tools.AngleOverNinety
			// against the direction to the first.
			if(!tools.AngleOverNinety(potAdj.transform.position - transform.position, adj.transform.position - transform.position)){
				continue;
			}

			float d = Vector2.Distance(potAdj.transform.position, transform.position);
			if(potAdj is mapLocation){
				d -= 10f;
				if(d < 0){
					d = 0;
				}
			}

			if(closest2==-1){
				adj2 = potAdj;
				closest2 = Vector2.Distance(potAdj.transform.position, transform.position);
			}else{
				if(closest2 > d){
					adj2 = potAdj;
					closest2 = d;
				}
			}
		}

		adjacentNodes = new worldMapNode[2];
		adjacentNodes[0] = adj;
		adjacentNodes[1] = adj2;
	}

	public worldMapNode[] Adjacent(){
		return adjacentNodes;
	}

}
