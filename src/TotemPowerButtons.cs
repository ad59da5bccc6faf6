/*
 * Styles the totem power tree menu from save facts and caravan resources, and draws lines between
 * linked child buttons. Start turns the serialized name pairs into RealLink entries, each with a
 * clone of the template line, and then calls Refresh. Refresh runs again on scene load and
 * whenever blood, light or shadow change. A totem counts as available once it is linked to an
 * obtained one, with surge as the root.
 */
using UnityEngine;
using System.Collections.Generic;

public class TotemPowerButtons : MonoBehaviour, NotifyOnSceneLoad {

	public GameObject lineObj;

	public Color buyColor, obtainedColor;

	private Color baseLineColor;

	public Link[] links;
	RealLink[] rLinks;

	public GameObject flashingBorder;

	public static TotemPowerButtons inst;
	
	bool Obtained(string totemName) {
		return fgm.CurrentSave().HasFact("totemUnlocked_" + totemName.ToLower());
	}

	/// <summary>
	/// Names are compared case-insensitively, so with a link Surge to Twilight, twilight becomes
	/// available once surge is obtained.
	/// </summary>
	bool Available(string totemName) {
		totemName = totemName.ToLower();
		if (totemName == "surge") {
			return true;
		}

		for (int i=0; i< links.Length; i++) {
			string aa = links[i].a.ToLower();
			string bb = links[i].b.ToLower();

			if ((totemName == aa && Obtained(bb))||
				totemName == bb && Obtained(aa)) {
				return true;
			}
		}

		return false;
	}

	bool Unlockable (string totemName) {
		totemName = totemName.ToLower();
		return fgm.CurrentSave().HasFact("totemUnlockable_" + totemName);
	}

	/// <summary>
	/// All three costs on the prefab must be covered: red by blood, blue by shadow and gold by
	/// light. A missing prefab logs a warning and returns false.
	/// </summary>
	public static bool CanAfford(string name) {
		GameObject pref=Resources.Load<GameObject>("Totem Powers/"+name.ToLower());
		if (pref == null) {
			Debug.LogWarning("Could not find Totem Power: "+name);
			return false;
		}

		TotemPower tp=pref.GetComponent<TotemPower>();
		if (tp.redCost <= fgm.GetCaravan().blood && tp.blueCost <= fgm.GetCaravan().shadow && tp.goldCost <= fgm.GetCaravan().light) {
			return true;
		}
		return false;
	}

	[System.Serializable]
	public class Link {
		public string a, b;
	}

	public class RealLink {
		public LineRenderer lr;
		public GameObject a, b;
	}

	public void OnSceneLoad() {
		Refresh();
	}
	
	// Use this for initialization
	void Start () {
		// initialize line renderer
		baseLineColor = lineObj.GetComponent<LineRenderer>().startColor;

		loadingScreen.AddRecipient(this);

		// get lines in order
		rLinks=new RealLink[links.Length];
		for (int i=0; i<links.Length; i++) {
			// make line renderer
			LineRenderer lr=Object.Instantiate(lineObj).GetComponent<LineRenderer>();
			lr.gameObject.transform.parent=transform;
			lr.gameObject.SetActive(true);
			lr.useWorldSpace=true;
			
			GameObject a=transform.Find(links[i].a).gameObject;
			GameObject b=transform.Find(links[i].b).gameObject;

			rLinks[i]=new RealLink();
			rLinks[i].a=a;
			rLinks[i].b=b;
			rLinks[i].lr=lr;
		}

		// The template is hidden after cloning so that only the per-link copies are drawn; its
		// colour was read before this point.
		lineObj.gameObject.SetActive(false);

		Refresh();
	}

	private List<menuButton> buttons;

	public void Refresh() {
		// add buttons
		bool gettingButtons=buttons==null || buttons.Count==0;
		if (gettingButtons) {
			buttons=new List<menuButton>();
		}

		foreach (Transform t in transform) {
			menuButton ab=t.GetComponent<menuButton>();

			if (ab == null) {
				continue;
			}
			
			if (gettingButtons)
				buttons.Add(ab);

			string str=ab.gameObject.name;
			// Obtained or available totems are made active. Obtained or affordable ones get the
			// full styling, and unaffordable ones are faded to 0.7 alpha.
			if (Obtained(str) || Available(str)) {
				if (Obtained(str) || CanAfford(str)) {
					// Flashes only on the change from inactive to active, so refreshing a button
					// that is already active does not flash it again.
					if (!ab.active) {
						TotemMenu.Flash(ab.gameObject, true);
					}
					ab.active=true;
					ab.GetComponent<menuMouseOver>().defaultText=string.Empty;

					foreach (Transform tt in ab.transform) {
						if (tt.name == "Foreground") {
							SpriteRenderer sr=tt.GetComponent<SpriteRenderer>();
							if (Obtained(str)) {
								sr.color=obtainedColor;
							}
							else {
								sr.color=buyColor;
							}
						}
						else if (tt.gameObject.name.Contains("Power")) { // make the picture bright like you'll getit or got it in the achive menu
							tools.SetAlpha(tt.GetComponent<SpriteRenderer>(), 1f);
						}

						// Reactivates every child, bringing back any that a lower state hid on an
						// earlier refresh.
						tt.gameObject.SetActive(true);
					}

					// see if flash border needs to be added
					Transform flashBorder=ab.transform.Find("FlashBorder");
					GameObject borderObj;
					// The border is created once and named FlashBorder, so later refreshes find
					// and reuse it. It shows only while the totem can be bought and is not yet
					// obtained.
					if (flashBorder == null) {
						borderObj=GameObject.Instantiate(flashingBorder);
						borderObj.transform.parent=ab.transform;
						borderObj.transform.localPosition=new Vector3(-22, 0, 0.2f);
						borderObj.name="FlashBorder";
					}
					else {
						borderObj=flashBorder.gameObject;
					}
					if (!Obtained(str)) {
						borderObj.gameObject.SetActive(true);
					}
					else {
						borderObj.gameObject.SetActive(false);
					}
				}
				else {
					ab.active=true;
					if (ab.GetComponent<menuMouseOver>()!=null)
						ab.GetComponent<menuMouseOver>().defaultText="Costs more skill points than are available.";
					
					foreach (Transform tt in ab.transform) {
						if (tt.gameObject.name.Contains("Dark BG")) {
							
						} // leave background as dark so its seen as "potentially bought"
						else if (tt.gameObject.name.Contains("Power")) { // make the picture washed out to represent lacking the $$$
							tools.SetAlpha(tt.GetComponent<SpriteRenderer>(), 0.7f);
						}
						else {
							tt.gameObject.SetActive(false);
						}
					}
				}

			}
			else if (Unlockable(str)) {
				// An unlockable but unreachable totem is inactive and its image drops to 0.3
				// alpha.
				ab.active=false;
				ab.GetComponent<menuMouseOver>().defaultText="Unlockable by progressing\nability tree.";

				foreach (Transform tt in ab.transform) {
					if (tt.gameObject.name.Contains("Dark BG")) {
						
					} // leave background as dark so its seen as "potentially bought"
					else if (tt.gameObject.name.Contains("Power")) { // make the picture washed out to represent lacking the $$$
						tools.SetAlpha(tt.GetComponent<SpriteRenderer>(), 0.3f);
					}
					else {
						tt.gameObject.SetActive(false);
					}
				}
			}
			else {
				// Neither reachable nor unlockable: every child except the dark background is
				// hidden, and that background takes unavailableColor.
				ab.active=false;
				if (ab.GetComponent<menuMouseOver>()!=null) {
					ab.GetComponent<menuMouseOver>().defaultText="Not available in current \nversion of game.";
				}
				else {
					Debug.Log("No menu-mouse-over component: "+ab.gameObject.name);
				}
				
				foreach (Transform tt in ab.transform) {
					if (tt.gameObject.name.Contains("Dark BG")) {
						tt.GetComponent<SpriteRenderer>().color=unavailableColor;
					}
					else {
						tt.gameObject.SetActive(false);
					}
				}
			}

		}

		// set up lines
		for (int i=0; i< links.Length; i++) {
			LineRenderer lr=rLinks[i].lr;
			// The line keeps the template colour only when both ends are unlockable and each end
			// is obtained or available; otherwise it is drawn near black.
			if (!Unlockable(links[i].a) || !Unlockable(links[i].b) || 
				(!Obtained(links[i].a) && !Available(links[i].a)) ||
				(!Obtained(links[i].b) && !Available(links[i].b))) {
				// turn line grey indicating can't access because links aren't unlocked yet
				lr.startColor=new Color(0.1f, 0.1f, 0.1f);
				lr.endColor=new Color(0.1f, 0.1f, 0.1f);
			}
			else {
				lr.startColor=baseLineColor;
				lr.endColor=baseLineColor;
			}
		}

		lineObj.gameObject.SetActive(false);
	}

	int prevR, prevG, prevB;

	/// <summary>
	/// Refreshes when any resource differs from the last frame's value. The prev fields start at
	/// zero, so the first frame refreshes if any resource is nonzero.
	/// </summary>
	void Update () {
		// if resources change, refresh buttons
		if (prevR != fgm.GetCaravan().blood || 
		    prevG != fgm.GetCaravan().light ||
		    prevB != fgm.GetCaravan().shadow) {
			Refresh();
		}
		prevR=fgm.GetCaravan().blood;
		prevG=fgm.GetCaravan().light;
		prevB=fgm.GetCaravan().shadow;

		// draw line at each RealLink position
		Vector3 offset=new Vector3(-20, 0, 10);
		// Lines are repositioned every frame from both ends' world positions plus one shared
		// offset. A null entry ends Update early and skips the mouse-over scan for that frame.
		for (int i=0; i<rLinks.Length; i++) {
			if (rLinks[i]==null) {
				Debug.Log("Rlinks missing...");
				return;
			}
			if (rLinks[i].a == null || rLinks[i].b == null) {
				Debug.Log("Component of RLink missing.");
			}
			else {
				rLinks[i].lr.SetPositions(new Vector3[2]{rLinks[i].a.transform.position+offset, rLinks[i].b.transform.position+offset});
			}
		}

		// update mouse overs
		for (int i=0; i<buttons.Count; i++) {
			if (buttons[i].MouseOver()) {
				mouseOver=buttons[i];
				break;
			}
		}
	}

	/// <summary>
	/// Holds the first hovered button from Update's scan. It is never cleared when nothing is
	/// hovered, so it keeps the last one.
	/// </summary>
	public menuButton mouseOver;
	
	public Color unavailableColor;
}
