/*
 * Drives a mouse-hover map. Each Update raycasts the cursor against locationMask; on a hit it
 * moves the selector onto the location and slides its name tag in, otherwise it parks the selector
 * and slides the tag out. LateUpdate sends the avatar to the hovered location on click. Origin,
 * bounds and the location list come from a child zoneGen, and static getters return them through
 * inst, so they need Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class worldMap : MonoBehaviour {

	public Vector2 origin;
	public Vector2 bounds;

	public mapAvatar avatar;

	public SpriteRenderer locationTag;
	public TextMesh tagText;

	public LayerMask locationMask;

	public mapLocationOLD[] locs;

	public float roadRange;

	private Vector3 target;

	private mapLocationOLD ml;

	public static worldMap inst;
	private float d;

	public Transform selector;

	void Awake () {
		avatar = GetComponentInChildren<mapAvatar>();
		inst = this;

		origin = GetComponentInChildren<zoneGen>().localOrigin;
		bounds = GetComponentInChildren<zoneGen>().size;
	}
	
	// Use this for initialization
	void Start () {
		locationTag.transform.parent = Camera.main.transform;

		locs = GetComponentInChildren<zoneGen>().mLocs;

		// locs[0] is the start location, so zoneGen must provide at least one.
		avatar.transform.position = locs[0].transform.position;
		avatar.DoStart();
		d = 5f;
		target = Vector3.zero;

		// An x of 1000 parks the tag and selector off screen until a location is hovered.
		locationTag.transform.position = new Vector3(1000f,0f,-90f);
		selector.position = new Vector3(1000f,0f,-90f);
	}

	private void SetRoads(){

		GameObject ip = spriteRef.GetMapBlip();

		SetRoadsFrom(locs[0], roadRange);
	}

	private void SetRoadsFrom(mapLocationOLD ml, float range){
		foreach(mapLocationOLD m in GetInRange(ml, range)){
			if(m.parent==null){
				Debug.Log(1);
				m.parent = ml.parent;
				// Places one blip per whole unit of distance, starting at ml and heading toward m.
				// For example, a distance of 3.5 gives blips at 0, 1, 2 and 3 units.
				for(int i = 0; i < Vector2.Distance(m.transform.position, ml.transform.position); i ++){
					Vector2 p = ml.transform.position + (m.transform.position - ml.transform.position).normalized * (i);
					GameObject.Instantiate(spriteRef.GetMapBlip(), p, Quaternion.identity);
				}
			}
		}
	}

	private mapLocationOLD[] GetInRange(mapLocationOLD ml, float d){
		List<mapLocationOLD> returnLocs = new List<mapLocationOLD>();

		GameObject[] locGOS = GameObject.FindGameObjectsWithTag("mapLoc");
		foreach(GameObject go in locGOS){
			// Excludes ml itself and any tagged object that has no mapLocationOLD.
			if(Vector2.Distance(go.transform.position, ml.transform.position) < d && go.GetComponent<mapLocationOLD>() != null && go.GetComponent<mapLocationOLD>() != ml){
				returnLocs.Add(go.GetComponent<mapLocationOLD>());
			}
		}

		return returnLocs.ToArray();
	}
	
	// Update is called once per frame
	void Update () {

		ml = null;
		Vector2 mouse = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		// A zero-direction ray only hits colliders under the cursor point.
		RaycastHit2D hit = Physics2D.Raycast(mouse, Vector2.zero, 1f, locationMask);

		if(hit.collider!=null && hit.collider.GetComponent<mapLocationOLD>()!=null){
			ml = hit.collider.GetComponent<mapLocationOLD>();
		}

		if(ml!=null){
			selector.position = new Vector3(ml.transform.position.x, ml.transform.position.y, -90f);
			tagText.text = (ml.locationName).ToUpper();
			// d falls at 80 per second to 0 while hovering and rises to 20 otherwise. The tag's x
			// is d², so it slides between 400 and 0 in 0.25 s; at d = 10, for example, x is 100.
			d -= unit.dt() * 80;
			if(d < 0){
				d = 0;
			}
			target = new Vector3(ml.transform.position.x, ml.transform.position.y + 30f, -90f);
			locationTag.transform.localPosition = new Vector3(d*d, -28f, 10);
		}else{
			selector.position = new Vector3(1000f,0f,-90f);
			d += unit.dt() * 80;
			if(d > 20){
				d = 20;
			}
			locationTag.transform.localPosition = new Vector3(d*d, -28f, 10);
		}
	}

	void LateUpdate(){
		// ml was set in this frame's Update, so a click acts on the location under the cursor.
		if(FInput.GetMouseButtonDown(0)){
			if(ml!=null){
				avatar.GoToLoc(ml);
				soundPlayer.PlaySound(0);
			}

		}
	}

	public static Vector2 GetMapOrigin(){
		return inst.origin;
	}

	public static Vector2 GetMapBounds(){
		return inst.bounds;
	}

	public static mapAvatar GetMapAvatar(){
		return inst.avatar;
	}

}
