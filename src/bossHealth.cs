/*
 * Boss health bar tracking one unit from one of several sources. It stays hidden during loading,
 * cutscenes and preparations, then waits a timer and a few frames. On its first visible frame it
 * starts 400 units below its home, picks the unit and records max health. After that it slides up,
 * the red bar fills over three seconds, red shows current health and yellow trails behind it. It
 * destroys itself once the unit is gone or inactive.
 */
using UnityEngine;

public class bossHealth : MonoBehaviour {
	Vector2 pivot;
	bool b;
	
	public enemySpawner toTrack;
	public unit toTrackUnit;
	public SpawnsUnit toTrackSpawner;
	public newSpawner toTrackNewSpawner;
	unit u;
	int maxHealth;
	float fullWidth = 140f;
	public GameObject activateOnceAwake;
	public SpriteRenderer red;
	public SpriteRenderer yellow;
	public SpriteRenderer black;
	public SpriteRenderer over;
	public SpriteRenderer under;
	int prevHealth;
	float rh;
	float yh;
	int f = 2;
	bool buildingUp = true;
	float ttt = 1f;
	Vector2 mainPos;
	
	void Start () {
		// Only a directly assigned unit is bound this early, so its death can deactivate the bar
		// before it appears.
		if (toTrack == null && toTrackUnit != null && toTrackNewSpawner == null) {u = toTrackUnit;}
	}
	
	// Update is called once per frame
	void Update () {
		if (loadingScreen.isLoading || !spawnAllies.spawned || fgm.cutscene || preparationsMenu.preparing) {
			over.enabled = false;
			under.enabled = false;
			red.enabled = false;
			yellow.enabled = false;
			black.enabled = false;
			// Every hidden stretch resets the wait to 2 seconds, longer than the initial 1.
			ttt = 2f;
			return;
		}
		
		if (u != null && u.Dead()) {
			gameObject.SetActive(false);
			return;
		}
		
		if (ttt > 0) {
			ttt -= Time.deltaTime;
			return;
		}
		
		if (manager.MenuOrCutscene()) {return;}
			
		over.enabled = true;
		under.enabled = true;
		red.enabled = true;
		yellow.enabled = true;
		black.enabled = true;
		
		// f starts at 2, so three more frames pass after the sprites are enabled before the bar
		// does anything.
		if (f >= 0) {
			f--;
			return;
		}
		
		if (b) {
			float ty = 0;
			// Raises the bar 20 units while the timeline UI is shown.
			if (uiTimeline.inst.enabled) {ty += 20f;}
			transform.position = Vector3.Lerp(transform.position, new Vector3(Mathf.Round(mainPos.x), Mathf.Round(mainPos.y+ty), transform.position.z), Time.deltaTime*10);
		}
		
		if (!b) {
			// Home is the UI camera's bottom-left corner plus 10,10. The bar starts 400 below home
			// and the lerp above slides it up.
			mainPos = uiCam.UICam().ScreenToWorldPoint(new Vector3(0,0,0)) + new Vector3(10,10,0);
			
			transform.position = new Vector3(Mathf.Round(mainPos.x), Mathf.Round(mainPos.y-400), transform.position.z);
			
			b = true;
			
			Vector2 displace = new Vector2(0f,00f);
			pivot = new Vector2(10f,8f);
			
			
			b = true;
			activateOnceAwake.SetActive(true);
			activateOnceAwake.transform.localPosition = tools.RoundVector(displace,2f);
			
			// Source priority is toTrackUnit, then toTrack, then the new spawner, then the old
			// spawner.
			if (toTrackUnit != null) {
				u = toTrackUnit;
			}
			else if (toTrackUnit == null && toTrack != null) {
				u = toTrack.spawned;
			}
			else if (toTrackUnit == null && toTrackNewSpawner != null) {
				u = toTrackNewSpawner.LastSpawned();
			}
			else if (toTrackUnit == null && toTrackSpawner != null) {
				u = toTrackSpawner.Spawned();
			}
			if (u != null) {
				// Health when tracking begins is taken as the maximum for the bar widths.
				maxHealth = u.health;
				prevHealth = u.health;
			}
		}
		
		// This also catches the case where no source yielded a unit.
		if (u == null || u.gameObject == null || !u.gameObject.activeSelf) {
			Destroy(gameObject);
			return;
		}
		
		if (buildingUp) {
			// The fill rises a third of max health per second: with max 300 it gains 100 per
			// second and reaches full in 3 s.
			rh += Time.deltaTime * maxHealth / 3f;
			yh = rh;
			if (rh >= u.health) {
				rh = u.health;
				yh = u.health;
				buildingUp = false;
			}
		}
		else {
			rh = u.health;
		}
		
		// Any health change ends the build-up immediately and snaps both bars to the new value.
		if (prevHealth != u.health) {
			rh = u.health;
			if (buildingUp) {
				rh = u.health;
				yh = u.health;
			}
			buildingUp = false;
		}
		
		if (yh != u.health) {
			// Yellow drains toward current health at 10 health per second, so damage shows as a
			// shrinking yellow tail.
			yh= tools.MoveFloatTowards(yh,u.health,Time.deltaTime*10);
		}
		
		if (u.Dead()) {return;}
		// Width is the health fraction of 140: 150 of 300 gives 70.
		red.transform.localScale = tools.RoundVector(new Vector2(rh/maxHealth*fullWidth,5f),1f);
		yellow.transform.localScale = tools.RoundVector(new Vector2(yh/maxHealth*fullWidth,5f),1f);
		// Black is one unit wider and taller than yellow, so it outlines it.
		black.transform.localScale = tools.RoundVector(new Vector2(yh/maxHealth*fullWidth + 1,6f),1f);
		
		red.transform.localPosition = tools.RoundVector((Vector2)((Vector3)pivot + red.transform.localScale + new Vector3(0,-3,-1)),-1);
		yellow.transform.localPosition = tools.RoundVector((Vector2)((Vector3)pivot + yellow.transform.localScale + new Vector3(0,-3,0)) ,1);
		black.transform.localPosition = yellow.transform.localPosition + new Vector3(0,0,1);
		
		prevHealth = u.health;
	}
}
