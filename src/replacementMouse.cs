/*
 * Draws a sprite cursor in place of the hidden system cursor. Update scales it with the camera's
 * orthographic size. LateUpdate then places it at the mouse through the UI camera when uiCam.inst
 * exists, or through overrideCamera otherwise, and picks which renderer to enable. In the UI
 * camera path, move shows while the camera pans, target shows while the selected unit aims a
 * power, and reg shows otherwise. The sprite in use is published in the static current.
 */
using UnityEngine;

public class replacementMouse : MonoBehaviour {
	public SpriteRenderer reg;
	public SpriteRenderer target;
	public SpriteRenderer move;
	
	public static replacementMouse inst;
	public static bool enableForChoice;
	public Camera overrideCamera;
	
	public static bool show = true;
	
	public static float DEFAULTORTH = 100;
    public static float DEFAULTORTHDIV = 6;
	
	public static Sprite current;
	
	public float overrideZ = -1f;
	
	private bool debugHide;

	void Awake () 
	{
        // e.g. a 1080-pixel-high screen gives 180, so an orthographic size of 180 draws the cursor
        // at scale 1 and 360 at scale 2.
        DEFAULTORTH = Screen.height / DEFAULTORTHDIV;

		inst = this;
        
        if(overrideCamera == null)
		{
			overrideCamera = Camera.main; 
		}
		
		reg.transform.localPosition = Vector3.zero;
        
        // -1 acts as the unset value and is replaced by -300.
        if(overrideZ == -1f)
        {
            overrideZ = -300f;
        }

		GameObject go = Instantiate(Resources.Load("groupMoveCursor")) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(0f, 0f, -15f);
	}
	
	void Start () 
	{
		Cursor.visible = false;

        // Only a copy parented under a totalUI survives while manager.inst exists and
        // worldMapAvatar.inst does not.
        if(manager.inst != null && (transform.parent == null || transform.parent.GetComponent< totalUI >() == null) && worldMapAvatar.inst == null) 
        {
            Destroy(gameObject);
        }
        else
        {
            inst = this;
            this.transform.parent = null;
        }

	}
	
	void Update () 
	{
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Confined;
		
		if(overrideCamera != null)
		{
			transform.localScale = Vector3.one * (overrideCamera.orthographicSize / DEFAULTORTH);
		}
		
		// These objects are kept active here. Visibility is driven by the renderer enabled
		// flags in LateUpdate.
		reg.gameObject.SetActive(true);
		move.gameObject.SetActive(true);
		target.gameObject.SetActive(true);
	}
	
	void LateUpdate()
	{
		Cursor.visible = false;
		
		if(Input.GetButton("Win") && Input.GetButtonDown("Cancel"))
		{
			this.debugHide = !this.debugHide;
		}
	
		// While hidden, every renderer is off and the position is left where it was.
		if(this.debugHide || systemMenu.active || AbbolAbilityPlacer.IsDragging())
		{
			reg.enabled = false;
			move.enabled = false;
			target.enabled = false;
			return;
		}
		
		if(uiCam.inst == null)
		{ 
			transform.position = tools.DoVector(overrideCamera.ScreenToWorldPoint(FInput.mousePosition), overrideZ);
			reg.enabled = true;
			move.enabled = false;
			target.enabled = false;
			
			current = reg.sprite;
            
            // Hidden during cutscenes unless a notifier or a choice needs the pointer; an open
            // shop overrides that.
            if(fgm.cutscene && !allyGetNotifier.CurrentlyActive() && !itemNotifier.CurrentlyActive() && !enableForChoice)
            {
            	reg.enabled = false;
            }
            
            if(shop.active)
            {
                reg.enabled = true;
            }
		}
		else
		{
			transform.position = tools.DoVector(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition), overrideZ);
        
			// This fixed scale replaces the one set in Update whenever the UI camera is in use.
			if(uiCam.UICam().orthographicSize > 200f)
			{
				transform.localScale = Vector3.one * 2f;
			}
			else
			{
				transform.localScale = Vector3.one;
			}
			
			if((!show || systemMenu.active || fgm.cutscene) && !allyGetNotifier.CurrentlyActive() && !itemNotifier.CurrentlyActive() && !enableForChoice)
			{
				reg.enabled = false;
				move.enabled = false;
				target.enabled = false;
				current = null;
			}
			else 
			{
				if(camScript.inst.panning)
				{
					reg.enabled = false;
					move.enabled = true;
					current = move.sprite;
					target.enabled = false;
				}
				else if(player.inst.selected != null && player.inst.selected.aimingPower != null)
				{
					reg.enabled = false;
					move.enabled = false;
					target.enabled = true;
					current = target.sprite;
				}
				else
				{
					reg.enabled = true;
					current = reg.sprite;
					move.enabled = false;
					target.enabled = false;
				}
			}
		}
        // Snap the cursor to half-unit coordinates.
        this.transform.position = tools.RoundVector(this.transform.position * 2f, this.transform.position.z * 2f) / 2f;
	}
	
	/// <summary>
	/// Unity calls OnPreCull only on scripts attached to a camera; it hides the system cursor once
	/// more just before rendering.
	/// </summary>
	void OnPreCull()
	{
		Cursor.visible = false;
	}
}
