/*
 * Walks a map avatar across worldMapNodes. SetPath or GoTo set the target host and start walking.
 * Update animates the sprite and moves truePos toward host, stepping through path until its last
 * node and then stopping. LateUpdate writes the rounded position and records the last mapLocation
 * host. Start places the avatar at the location named by currentlyVisiting, falling back to
 * prevVisiting.
 */
using UnityEngine;

public class worldMapAvatar : MonoBehaviour {

	public SpriteRenderer sr;
	private Sprite[] spriteSet;

	private Vector2 truePos;

	public worldMapNode host;
	public worldMapNode prevHost;

	public worldMapNode[] path;
	public int pathIndex;

	public bool still = true;
	private float speed = 70f;
	private float frameTime = 0.1f;
	private float t;
	private int frame;
	private float stepTimer;

	public static worldMapAvatar inst;

	public mapLocation prevLoc;

	void Awake () {
		inst = this;
		spriteSet = Resources.LoadAll<Sprite>("map_avatar");
		// Awake reads host, so host must already be assigned in the scene.
		truePos = host.transform.position;
		still = true;
	}

	public void SetStart(mapLocation ml){
		host = ml;
		truePos = host.transform.position;
		still = true;
	}

	void Start () {
		// A length of 1 or less is treated as no name; names are compared without regard to case.
		if(fgm.currentlyVisiting.Length > 1){
			for(int i = 0; i < mapLocation.numLocations; i ++){
				if(mapLocation.allLocations[i].name.ToLower() == fgm.currentlyVisiting.ToLower()){
					SetStart(mapLocation.allLocations[i]);
					return;
				}
			}
		}

		if(fgm.inst.prevVisiting.Length > 1){
			for(int i = 0; i < mapLocation.numLocations; i ++){
				if(mapLocation.allLocations[i].name.ToLower() == fgm.inst.prevVisiting.ToLower()){
					SetStart(mapLocation.allLocations[i]);
					return;
				}
			}
		}
	}

	public void SetPath(worldMapNode[] p){
		if(p==null){
			return;
		}
		// When the path's second node is the node just left, walking starts at index 1. This heads
		// straight back instead of first going to p[0].
		if(p.Length > 1 && p[1]==prevHost){
			host = p[1];
			path = p;
			pathIndex = 1;
			still = false;
			t = frameTime;
			frame = 0;
		}else{
			prevHost = host;
			host = p[0];
			path = p;
			pathIndex = 0;
			still = false;
			t = frameTime;
			frame = 0;
		}
	}

	public void GoTo(worldMapNode ml){

		if(ml==null || ml.gameObject==null){
			return;
		}

		if(host!=ml){
			prevHost = host;
		}

		host = ml;
		still = false;
		frame = 0;
		t = frameTime;
	}
	
	void Update () {

		if(still){
			sr.sprite = spriteSet[0];
		}else{
			t -= Time.deltaTime;
			if(t <= 0){
				t = frameTime;
				frame ++;
				if(frame > 3){
					frame = 0;
				}
			}

			Vector2 goalPos = host.transform.position;

			if(goalPos.y > truePos.y){
				// Sprite layout: 0 is standing, 2–5 are walking down, and 6–9 are walking up.
				sr.sprite = spriteSet[6 + frame];
			}else{
				sr.sprite = spriteSet[2 + frame];
			}

			if(goalPos.x > truePos.x){
				sr.transform.localScale = Vector3.one;
			}else{
				sr.transform.localScale = new Vector3(-1f,1f,1f);
			}

			// On the last node the avatar eases in. With speed 70 and 20 units left, the rate is
			// 0.3·20 + 0.7·70 = 55 per second, and it keeps shrinking as the gap closes.
			if((goalPos - truePos).magnitude < speed && pathIndex==path.Length-1){
				truePos = Vector2.MoveTowards(truePos, goalPos, ((goalPos - truePos).magnitude*0.3f + speed*0.7f) * Time.deltaTime);
			}else{
				truePos = Vector2.MoveTowards(truePos, goalPos, speed * Time.deltaTime);
			}
			

			// Within 0.5 units the avatar either snaps to the goal and stops at the path's end, or
			// advances to the next node.
			if((goalPos - truePos).magnitude < 0.5f){
				if(pathIndex == path.Length-1){
					truePos = goalPos;
					still = true;
				}else{
					pathIndex ++;
					prevHost = host;
					host = path[pathIndex];
				}
			}

			if(!still){
				stepTimer -= Time.deltaTime;
				if(stepTimer <= 0){
					soundPlayer.PlayFromResources("sounds/step4",1f,1f);
					// A step sound plays every 0.26 s while moving.
					stepTimer = 0.26f;
				}
			}
		}
	}

	void LateUpdate(){

		if(host is mapLocation){
			prevLoc = (mapLocation) host;
		}

		// The sprite is drawn 6 units above truePos.
		transform.position = tools.RoundVector((Vector2)truePos + new Vector2(0f,6f), -25f);	
	}
}
