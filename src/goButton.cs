/*
 * Drives the world-map button that enters the avatar's current location. Update picks visibility,
 * sprite set and hover frame, and starts the level load on click, on PressButton, or when the
 * debug player targets this location; LateUpdate fades toward the chosen alpha.
 */
using UnityEngine;

public class goButton : MonoBehaviour {
	
	public static goButton inst = null;
	
	private Sprite[] frames;
	private Sprite[] goFrames;
	private Sprite[] visitFrames;
	
	private Collider2D col;
	SpriteRenderer sr;
	/// <summary>
	/// Cleared at the start of every Update and set only while the button is hovered.
	/// </summary>
	public static bool overlapping;
	
	private float a;
	
	private bool justPressed=false;

	// Use this for initialization
	void Awake () {
		inst = this;
		goFrames = Resources.LoadAll<Sprite>("goButton");
		visitFrames = Resources.LoadAll<Sprite>("visitButton");
		frames = goFrames;
		col = GetComponent<Collider2D>();
		sr = GetComponent<SpriteRenderer>();
		sr.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		overlapping = false;
		sr.enabled = true;
		
		if(loadingScreen.isLoading || fgm.cutscene || systemMenu.active || shop.active || partyMenu.enabled || TotemMenu.active){
			a = 0;
			
			// The button stays enabled so it can fade out
			return;
		}
		
		worldMapNode n = worldMapAvatar.inst.host;
		if(n == null || !(n is mapLocation) ){
			a = 0;
			return;
		}
		
		string s = (n as mapLocation).mapCallString;
		
		if(s == "noVisit"){
			a = 0;
			return;
		
		}
		
		// A substring match on the call string selects the visit sprites; frame 0 is idle and
		// frame 1 hovered.
		if(s != null && s.Contains("eaceful")){
			frames = visitFrames;
		} else {
			frames = goFrames;
		}
		
		a = 1;
		
		Vector2 mPo = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		
		// && binds tighter than ||, so the debug player's target triggers even without mouse
		// hover.
		if(col.OverlapPoint(mPo) && !partyMenu.enabled && !shop.active || (debugSpeedPlayer.HITTINGBUTTONS && debugSpeedPlayer.desiredLocation == (mapLocation)n)){
			sr.sprite = frames[1];
			overlapping = true;
			if(FInput.GetMouseButtonDown(0) || justPressed || (debugSpeedPlayer.HITTINGBUTTONS && debugSpeedPlayer.desiredLocation == (mapLocation)n)){
				StartCoroutine(tools.FlickerSprite(sr, false));
				soundPlayer.PlayFromResources("sounds/goToBattle", 1f, 1f);
				loadingScreen.LoadLevel(-1, (n as mapLocation).mapCallString, 0, true, false);
				
				fgm.currentlyVisiting = n.name;
			}
		} else {
			sr.sprite = frames[0];
		}
		
		// Cleared after use, so a PressButton call only counts for the next Update.
		justPressed = false;
	}
	
	public void PressButton(){
		justPressed = true;
	}
	
	void LateUpdate(){
		float newA = tools.FloatMoveTo(sr.color.a, a, Time.deltaTime*5);
		tools.SetAlpha(sr, newA);
	}
	

}
