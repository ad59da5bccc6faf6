/*
 * Other code sets the static toHighlight and toUse during the frame. LateUpdate reads them, places
 * the highlight and the use button, fades the button's alpha uA according to the aiming and
 * selection state, and then clears both. An interactable must therefore be set again every frame
 * to stay shown. A click on the button plans the use for the selected unit.
 */
using UnityEngine;

public class interactHighlight : MonoBehaviour {

	//This class concerns itself with highlighting and clicking on interaction areas
	//Ideally, there would only be one of these in a scene. We probably won't have multiple interaction options available at once.
	public static interactable toHighlight;
	public SpriteRenderer text;
	public static interactHighlight inst;
	public SpriteRenderer useButton;
	public static interactable toUse;
	public Sprite use1, use2;
	public TextMesh ttt;

	private float uA; //alpha of use button
	private Vector3 buttonHome, buttonUp; //targets for useButton to move to
	private float t = 2;

	void Awake () {
		inst = this;
		uA = 0;
		buttonHome = useButton.transform.localPosition;
		// buttonUp sits 12 units above the button's home spot and is used when the selected unit
		// stands close to the interactable.
		buttonUp = buttonHome + new Vector3 (0, 12, 0);
	}
	

	void Update () {
	}

	void LateUpdate() {
		Vector3 buttonTarget = buttonHome;

		// A click is handled before the statics are cleared at the end, and it is ignored while
		// the interactable is aiming.
		if (toUse!=null && UseClick() && !toUse.aiming) {
			toUse.PlanUse (player.inst.selected);
			player.PermitClick ();
		}

		if (toHighlight == null) {
			// With nothing to highlight, the highlight is moved far off to the side.
			transform.position = new Vector3 (100000, 0, 0);
		}
		else {
			transform.position = tools.RoundVector (toHighlight.transform.position,0);

			if (player.inst.selected != null) {
				if (((Vector2)toHighlight.transform.position - player.inst.selected.truePos).magnitude <= toHighlight.range) {
					text.enabled = false;
				}
				else {
					text.enabled = false;
				}
			}
			else {
				text.enabled = false;
			}

		}

		if (toUse == null) {
			// The alpha changes by 10 per second, so a full fade takes 0.1 s.
			uA -= Time.deltaTime * 10;
			if (uA < 0)
				uA = 0;
			t = 2;
		} else {
			// While aiming, the button dims to a floor of 0.45 and shows use2; an alpha below 0.45
			// jumps straight to 0.45.
			if (toUse.aiming) {
				uA -= Time.deltaTime * 10;
				if (uA < 0.45f)
					uA = 0.45f;
				useButton.sprite = use2;
			}
			else if(player.inst.selected!=null && !player.inst.selected.dragging) {
				uA += Time.deltaTime * 10;
				if (uA > 1)
					uA = 1;
				if (useButton.GetComponent<Collider2D> ().OverlapPoint ((Vector2)Camera.main.ScreenToWorldPoint (FInput.mousePosition))) {
					useButton.sprite = use2;
				} else {
					useButton.sprite = use1;
				}
			}
			else {
				// With no unit selected, or while dragging, the alpha settles at 0.35 from either
				// side.
				if (uA < 0.35f)
				{
					uA += Time.deltaTime * 10;
					if (uA > 0.35f)
						uA = 0.35f;
				}
				else if (uA > 0.35f ) {
					uA -= Time.deltaTime * 10;
					if (uA < 0.35f)
						uA = 0.35f;
				}
				useButton.sprite = use1;
			}
			t -= Time.deltaTime;
			if (t < 0)
				t += 2;

			if (player.inst.selected != null && toUse!=null) {
				Vector3 point = player.inst.selected.transform.position;
				point += new Vector3 (0, 6, 0);
				// The point is 6 units above the selected unit; within 5 units of it, the button
				// moves to its raised offset.
				if (Vector2.Distance (toUse.transform.position, point) < 5f) {
					buttonTarget = buttonUp;
				}
			}

			// The offset is added to the interactable's world position, so the button follows the
			// interactable.
			buttonTarget += toUse.transform.position;

			useButton.transform.position = buttonTarget;
		}
			
		if (toUse != null) {
			// A useString of one character or none shows "Use" instead.
			if (toUse.useString.Length > 1) {

				ttt.text = toUse.useString;
			} else {
				ttt.text = "Use";
			}

		}

		toHighlight = null;
		toUse = null;
		useButton.color = new Color (1, 1, 1, uA);

	}



	/// <summary>
	/// Returns true only with an interactable to use, a selected unit that isn't dragging, the
	/// pointer over the use button, and a left press on this frame.
	/// </summary>
	public static bool UseClick () {
		if (toUse != null) {
			if (player.inst.selected != null) {
				if (!player.inst.selected.dragging) {
					if (inst.useButton.GetComponent<Collider2D> ().OverlapPoint ((Vector2)Camera.main.ScreenToWorldPoint (FInput.mousePosition))) {
						if (FInput.GetMouseButtonDown (0)) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}
}
