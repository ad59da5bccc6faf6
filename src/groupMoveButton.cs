/*
 * Shows a button that toggles groupMoverReticle while manager state is 0, and hides it and closes
 * the reticle otherwise. Clicks, the GroupMoveButton input and Refresh all toggle through Ref, and
 * LateUpdate fades alpha by 8 per second toward visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class groupMoveButton : MonoBehaviour {

	public static groupMoveButton inst=null;
	public static bool disableGroupMove;
	public bool enabled;
	public Sprite reg;
	public Sprite hl;
	SpriteRenderer sr;
	Vector3 home;
	BoxCollider2D col;
	bool visible;
	
	/// <summary>
	/// While the reticle is active the button blinks: counting down from 0.4, it shows for 0.2 and
	/// hides for 0.2, then wraps.
	/// </summary>
	float flashTimer=0;
	
	public GameObject groupMoverReticle;
	
	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer>();
		col = GetComponent<BoxCollider2D>();
		tools.SetAlpha(sr, 0f);
		inst = this;
	}
	
	// Update is called once per frame
	void Update () {
		// Reassigned every frame, so Refresh reaches whichever instance last ran Update.
		inst = this;
		if(manager.GetCurrentState() != 0 || disableGroupMove || fgm.cutscene || manager.HasWon() || manager.HasLost()){
			visible = false;
			groupMoverReticle.SetActive(false);
			sr.sprite = reg;
			
			
		} else  {
			
			visible = true;
			
			if(groupMoverReticle.activeSelf){
				flashTimer -= unit.dt();
				if(flashTimer < 0.2f){
					visible = false;
				} else{
					visible = true;
				}
				if(flashTimer < 0){
					flashTimer += 0.4f;
				}
			} else {
				sr.enabled = true;
				flashTimer = 0.4f;
			}
			
			if(col.OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition))){
			
				sr.sprite = hl;
				if(FInput.GetMouseButtonDown(0)){
					soundPlayer.PlayFromResources("sounds/equipKey", 0.5f, 1);
					StartCoroutine(tools.FlickerSprite(sr, false));
					Ref();
				}
				
			} else {
				
				sr.sprite = reg;
				
			}
			
			// The input binding toggles too, whether or not the pointer is over the button.
			if(Input.GetButtonDown("GroupMoveButton")){
				soundPlayer.PlayFromResources("sounds/equipKey", 0.5f, 1);
				StartCoroutine(tools.FlickerSprite(sr, false));
				Ref();
			}
			
			if(manager.GetCurrentState() == 1 && groupMoverReticle.activeSelf){
				soundPlayer.PlayFromResources("sounds/equipKey", 0.5f, 1);
				Ref();
			}
			
		}
	}
	
	void LateUpdate () {
		if(!visible){
			tools.SetAlpha(sr, sr.color.a - Time.deltaTime*8);
		} else {
			tools.SetAlpha(sr, sr.color.a + Time.deltaTime*8);
		}
	}
	
	/// <summary>
	/// Static entry point; does nothing until an instance has run Start or Update.
	/// </summary>
	public static void Refresh(){
		if(inst == null){
			return;
		}
		inst.Ref();
	}
	
	public void Ref(){
		groupMoverReticle.SetActive(!groupMoverReticle.activeSelf);
	}
}
