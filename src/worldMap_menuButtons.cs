/*
 * Slides the save, party and totem button bar on and off screen and handles their clicks. Start
 * records home, battleHome 100 units left of it, and hide 200 units below it. Each Update lerps
 * toward hide during loading, the system menu or the shop, toward home on the world map or while
 * preparing a battle, and toward hide otherwise, always offset by displace. Refresh runs at Start
 * and on each scene load away from the title screen; it shows the totem button only when totems
 * are available and sets displace.
 */
using UnityEngine;

public class worldMap_menuButtons : MonoBehaviour, NotifyOnSceneLoad{

	private Sprite[] partyFrames;
	private Sprite[] saveFrames;

	public static bool overlapping=false;

	public menuButton saveButton;
	public menuButton partyButton;
	public menuButton totemButton;

	public menuButton startBattleButton;

	public GameObject shadow;

	public Camera cam;

	private Vector3 home;
	private Vector3 hide;
	private Vector3 trueHome;
	private Vector3 worldMapHome;
	private Vector3 battleHome;
	private Vector3 displace;

	private float jitterTimer;
	private float t;

	public void OnSceneLoad(){
		if(TitleMenu.OnTitleScreen()){
			// Skips Refresh on the title screen; loadingScreen calls this because Start registers
			// this object as a recipient.
			return;
		}
		Refresh();
	}

	void Awake () {
		
		if(cam==null){
			cam = Camera.main;
		}

		partyFrames = Resources.LoadAll<Sprite>("partyButton");
		saveFrames = Resources.LoadAll<Sprite>("saveButton");
	}

	void Start () {
		loadingScreen.AddRecipient(this);

		home = transform.localPosition;
		worldMapHome = home;
		battleHome = home + new Vector3(-100,0,0);
		trueHome = transform.localPosition;
		hide = home + new Vector3(0,-200,0);

		Refresh();
	}

	void Refresh(){

		if(totemButton == null || totemButton.gameObject == null){
			// Leaves the button state and displace unchanged when no totem button is assigned.
			return;
		}

		if(TotemMenu.NumTotemsAvailable() <= 0){
			totemButton.gameObject.SetActive(false);

			// Shift buttons over
			if(AbbolMap.Active() && DreamMenu.available){
				// With no totem button the bar shifts right, by 46 or 54. With one, the shift is 0
				// or -8. In each case the smaller value applies when AbbolMap is active and
				// DreamMenu is available.
				displace = new Vector3(46,0,0);
			}else{
				displace = new Vector3(54,0,0);
			}
		}else{
			totemButton.gameObject.SetActive(true);

			// Shift buttons over
			if(AbbolMap.Active() && DreamMenu.available){
				displace = new Vector3(0,0,0);
			}else{
				displace = new Vector3(-8,0,0);
			}
		}

	}
	
	void Update () {

		overlapping = false;

		// MOVE ON SCREEN
		if(loadingScreen.isLoading || systemMenu.active || shop.active){
			// A factor of 12·dt at 60 fps closes about a fifth of the remaining gap each frame.
			transform.localPosition = Vector3.Lerp(transform.localPosition, hide + displace, 12f * Time.deltaTime);
		}
		// IF ON THE WORLD MAP OR PREPARING A BATTLE
		else if(AbbolMap.Active() || preparationsMenu.preparing){
			transform.localPosition = Vector3.Lerp(transform.localPosition, home + displace, 12f * Time.deltaTime);
		}
		// IF NOT --> HIDE AWAY
		else{
			transform.localPosition = Vector3.Lerp(transform.localPosition, hide + displace, 12f * Time.deltaTime);
		}

		PartyUpdate();
		SaveUpdate();
		TotemUpdate();


		if(!AbbolMap.Active() && preparationsMenu.preparing){
			// Preparing a battle away from the world map moves home 100 units left, and the lerp
			// above carries the bar there.
			home = battleHome;

			// The start battle button shows only while preparing a battle away from the world
			// map, and its click is read here.
			startBattleButton.gameObject.SetActive(true);
			if(startBattleButton.ClickOn()){
				StartCoroutine(tools.FlickerButton(startBattleButton));
				preparationsMenu.Ready();
			}
		}else{
			home = worldMapHome;
			startBattleButton.gameObject.SetActive(false);
		}
	}

	void PartyUpdate(){

		Vector2 mouse = (Vector2) cam.ScreenToWorldPoint(FInput.mousePosition);
		if(partyButton.ClickOn()){
			// Toggling the party menu also closes the totem menu, and toggling the totem menu
			// closes the party menu, so at most one is open.
			partyMenu.enabled = !partyMenu.enabled;
			StartCoroutine(tools.FlickerButton(partyButton));
			soundPlayer.PlayFromResources("sounds/equipAccessory", 1f, 1f);
			totemButton.ResetState();

			if(TotemMenu.active){
				TotemMenu.active = false;
			}
		}
	}

	void SaveUpdate(){
		if(saveButton.ClickOn()){
			// Clears the queued-save flag before saving directly.
			fgm.inst.SAVE_QUEUED = false;
			fgm.SaveCurrent();
			StartCoroutine(tools.FlickerButton(saveButton));
			saveButton.ResetState();
			soundPlayer.PlayFromResources("sounds/save1",1f,1f);
		}
	}

	void TotemUpdate(){

		if(totemButton.ClickOn()){
			TotemMenu.active = !TotemMenu.active;

			StartCoroutine(tools.FlickerButton(totemButton));
			totemButton.ResetState();
			soundPlayer.PlayFromResources("sounds/equipKey",1f,1f);

			if(partyMenu.enabled){
				partyMenu.enabled = false;
			}
		}
	}
}
