/*
 * Button for the selected unit's first power. Each frame it shows a charge or shoot icon when the
 * unit has spending left and that power is off cooldown, and hides otherwise. While the button is
 * shown, releasing the mouse over it sets the static pressed flag for that frame; pressed is
 * cleared again at the start of every Update.
 */
using UnityEngine;

public class chargeButton : MonoBehaviour {
	public Sprite charge, shoot;
	SpriteRenderer child;

	public static bool pressed;

	void Start () {
		// The icon comes from a separate sprite object, which is parented here at local z 1.
		child = spriteRef.GetSpriteObject("chargeButtonSR").GetComponent<SpriteRenderer>();
		child.gameObject.layer = gameObject.layer;
		child.transform.parent = transform;
		child.transform.localPosition = new Vector3(0f, 0f, 1f);
	}

	// Update is called once per frame
	void Update () {
		pressed = false;
		if (player.inst.selected != null && player.inst.selected.spendingLeft > 0f && player.inst.selected.powers[0].cooldownLeft <= 0) {
			GetComponent<Renderer>().enabled = true;
			if (player.inst.selected.powers[0].code == 0) {
				child.sprite = charge;
			}
			else if (player.inst.selected.powers[0].code == 2) {
				child.sprite = shoot;
			}
			else {
				GetComponent<Renderer>().enabled = false;
			}
			if (GetComponent<Renderer>().enabled) {
				DoUpdate();
			}
		}
		else {
			GetComponent<Renderer>().enabled = false;
		}
		// The icon child mirrors this renderer's visibility.
		child.GetComponent<Renderer>().enabled = GetComponent<Renderer>().enabled;
	}

	void DoUpdate() {
		Input.simulateMouseWithTouches = true;
		if (GetComponent<Collider2D>().OverlapPoint(uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition)))
		{
			// Marks the pointer as over UI, even when no release happens.
			uiCam.overlapGUI = true;
			if(FInput.GetMouseButtonUp(0))
			{
				pressed = true;
				Debug.Log(2);
			}
		}
	}
}
