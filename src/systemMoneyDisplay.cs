/*
 * Shows the caravan's silver, blood, light and shadow. The panel slides in from 50 units above
 * when an amount changes or a shop-like screen is open, and slides away again after 0.5 seconds
 * with no change. Shown amounts count toward the real ones with a ticking sound whose pitch rises
 * when gaining and falls when losing. They jump at once when the current save changes.
 */
using UnityEngine;

public class systemMoneyDisplay : MonoBehaviour {

	public static systemMoneyDisplay inst = null;
	public static bool showing = false;

	public TextMesh[] tm;

	float timeDisplayed;
	Vector3 home;
	Vector3 hide;

	float[] displayAmounts;
	float[] homeAmounts;
	AudioSource aud;
	Vector3 displace;

	gameSave prevSave;

	public AudioClip reg;
	public AudioClip other;

	float at;

	float timeSinceMoneyChange;

	void Awake() {
		showing = false;
		displayAmounts = new float[4];
		homeAmounts = new float[4];
	}

	void Start () {
		home = transform.localPosition;
		hide = home + new Vector3(0,50,0);

		fgm fgm = GetComponentInParent<fgm>();
		// Only the copy under the main fgm instance becomes the static inst.
		if (fgm.inst == fgm) {
			inst = this;
		}

		displayAmounts[0] = fgm.GetCaravan().silver;
		displayAmounts[1] = fgm.GetCaravan().blood;
		displayAmounts[2] = fgm.GetCaravan().light;
		displayAmounts[3] = fgm.GetCaravan().shadow;

		tm[0].text = ((int)displayAmounts[0])+"";
		tm[1].text = ((int)displayAmounts[1])+"";
		tm[2].text = ((int)displayAmounts[2])+"";
		tm[3].text = ((int)displayAmounts[3])+"";

		aud = GetComponent<AudioSource>();

		transform.localPosition = hide;

		// Starting at 1000 lets the panel hide at once instead of waiting 0.5 seconds.
		timeSinceMoneyChange = 1000;

		prevSave = fgm.CurrentSave();

	}

	static bool ThingsThatNeedMoneyVisible() {
		return shop.active || NewPostBattleScreen.active || partyMenu.enabled || TotemMenu.active || (cutsceneActionReader.currentScene != null && cutsceneActionReader.currentScene.Transaction());
	}
	
	void Update () {
		bool change = false;
		// Stops at the first currency still counting, so a later currency starts counting only
		// once the earlier ones have caught up.
		for (int i = 0; i < 4; i++) {
			if (DoUpdate(i)) {
				change = true;
				break;
			}
		}
		// Recorded after the loop, so DoUpdate compares against the save from the previous frame.
		prevSave = fgm.CurrentSave();
		if (change || ThingsThatNeedMoneyVisible()) {			
			transform.localPosition = Vector3.Lerp(transform.localPosition,home + displace,Time.deltaTime*8);
			timeDisplayed += Time.deltaTime;
		} else {
			timeSinceMoneyChange += Time.deltaTime;
			if (timeSinceMoneyChange > 0.5f) {
				at = 0;
				transform.localPosition = Vector3.Lerp(transform.localPosition,hide,Time.deltaTime*6);
				// Resetting this means the next showing waits another 0.5 seconds before counting
				// starts.
				timeDisplayed = 0;
			}
		}

		tm[0].text = ((int)displayAmounts[0])+"";
		tm[1].text = ((int)displayAmounts[1])+"";
		tm[2].text = ((int)displayAmounts[2])+"";
		tm[3].text = ((int)displayAmounts[3])+"";

	}

	bool DoUpdate(int i) {

		caravan c = fgm.GetCaravan();

		float f = 0;
		int d = (int)displayAmounts[i];

		bool ret = false;
		bool save = false;

		switch (i) {
		case 0:
			f = c.silver;
		break;
		case 1:
			f = c.blood;
		break;
		case 2:
			f = c.light;
		break;
		case 3:
			f = c.shadow;
		break;
		}

		// Only the whole-number part of the shown amount is compared.
		bool change = f != (int)displayAmounts[i];
		
		// A save switch sets the new value directly, with no counting, sound or shake.
		if (change && prevSave != fgm.CurrentSave()) {
			save = true;
			displayAmounts[i] = f;
			d = (int)displayAmounts[i];
			change = false;
		}

		if (!change) {
			if (!aud.isPlaying) {
				aud.pitch = 1;
			}
		} else {
			timeSinceMoneyChange = 0;
			ret = true;
		}

		if (showing || change || timeSinceMoneyChange < 0.5f || ThingsThatNeedMoneyVisible()) {
			// Counting waits until the panel has been out for more than 0.5 seconds; after that a
			// tick plays every 0.07 seconds with a random shake of up to 0.6 units.
			if (IsDisplayed() && change) {
				at -= Time.deltaTime;
				if (at <= 0) {
					displace = Random.insideUnitSphere*0.6f;
					
					if (f > displayAmounts[i]) {
						aud.pitch += 0.01f;
					} else {
						aud.pitch -= 0.01f;
					}
					aud.pitch = Mathf.Clamp(aud.pitch,0.5f,1.5f);

					if (i==0) {
						aud.clip = reg;
					} else {
						aud.clip = reg;
					}
					
					aud.Play();
					at = 0.07f;
				}
				
				displayAmounts[i] = tools.FloatMoveTo(displayAmounts[i],f,Time.deltaTime*40);
			} else {
				
				at = 0;
				displace = Vector3.zero;

			}
		} else {
			
		}

		return ret;

	}

	public bool IsDisplayed() {
		return timeDisplayed > 0.5f;
	}

}
