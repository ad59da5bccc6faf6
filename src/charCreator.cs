/*
 * Character creation screen. Start builds a random level-10 man with random hair and skin colours
 * and gives it to the avatar. Each frame DoUpdate rewrites the option labels, brackets the one
 * under the cursor and stores it as mouseID 0 to 6. A left or right click then steps that option
 * forward or back, wrapping at the ends. Clicking the finish button runs Done, which hands the man
 * to titleScreen and sets timer to 0.9; Update then blinks the button until timer drops to zero
 * and calls titleScreen.Next.
 */
using UnityEngine;

public class charCreator : MonoBehaviour {
	public GameObject pop;

	public manDrawer avatar;
	public man current;

	public TextMesh fName, lName, cl, hs, hc, sc;

	public SpriteRenderer finish;
	public int hairColor;
	public int skinColor;
	public fjob[] possibleJobs;
	/// <summary>
	/// Index into possibleJobs of the shown job; it starts at 0, so Start uses the first entry.
	/// </summary>
	int ci;
	public Color charColor;
	float flashTimer;
	public Sprite finishLight,finishDark;
	/// <summary>
	/// Incremented before every click, so repeated name rerolls get different seeds, e.g. 437 ms
	/// gives 437000, then 437001.
	/// </summary>
	int seed;

	bool enabled = true;

	void Start() {
		seed = System.DateTime.Now.Millisecond * 1000;
		current = new man();
		current.GenerateRandom = true;
		current.level = 10;
		current.KickStart();
		current.jobType = possibleJobs[ci];
		hairColor = Mathf.FloorToInt (Random.value * spriteRef.HairColorLength());
		skinColor = Mathf.FloorToInt (Random.value * spriteRef.SkinColorLength());
		current.currentWeapon = null;
		current.hairColor = spriteRef.GetHairColor(hairColor);
		current.skinColor = spriteRef.GetSkinColor(skinColor);
		avatar.SetMan(current);
		avatar.SetColor (charColor);
	}

	void Update() {
		if (enabled) {
			DoUpdate();
		}
		// timer starts at 1, so this branch stays idle until Done sets it to 0.9; from then on it
		// counts down each frame.
		if (timer < 1f && timer > 0f) {
			timer -= unit.dt();
			flashTimer -= unit.dt();
			// flashTimer restarts at 0.1, and the button is hidden while it is below 0.05, so it
			// is hidden for half of each cycle.
			if (flashTimer < 0f) {
				flashTimer = 0.1f;
			}
			if (flashTimer < 0.05f) {
				finish.GetComponent<Renderer>().enabled = false;
				finish.GetComponentInChildren<TextMesh>().GetComponent<Renderer>().enabled = false;
			}
			else {
				finish.GetComponent<Renderer>().enabled = true;
				finish.GetComponentInChildren<TextMesh>().GetComponent<Renderer>().enabled = true;
			}
		}
		else if (timer <= 0f) {
			titleScreen.Next();
			timer = 1f;
		}
	}

	float timer = 1;

	void DoUpdate() {
		// -1 means nothing is under the cursor, so a click falls to the default case and does
		// nothing.
		int mouseID = -1;

		Vector2 mPos = Camera.main.ScreenToWorldPoint (FInput.mousePosition);

		fName.text = current.firstName.ToUpper();
		lName.text = current.lastName.ToUpper();
		cl.text = jobNames.JobNameCaps (current.jobType);
		hs.text = "HAIRSTYLE";
		hc.text = "HAIR COLOR";
		sc.text = "SKIN COLOR";

		finish.sprite = finishLight;

		// Only the first label in this order that contains the cursor counts.
		if (fName.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			fName.text = "[" + current.firstName.ToUpper() + "]";
			mouseID = 0;
		}
		else if (lName.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			lName.text = "[" + current.lastName.ToUpper() + "]";
			mouseID = 1;
		}
		else if (cl.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			cl.text = "[" + jobNames.JobNameCaps(current.jobType) + "]";
			mouseID = 2;
		}	
		else if (hs.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			hs.text = "[HAIRSTYLE]";
			mouseID = 3;
		}						
		else if (hc.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			hc.text = "[HAIR COLOR]";
			mouseID = 4;
		}
		else if (sc.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			sc.text = "[SKIN COLOR]";
			mouseID = 5;
		}
		else if (finish.GetComponent<Collider2D>().OverlapPoint(mPos)) {
			mouseID = 6;
			finish.sprite = finishDark;
		}

		if (FInput.GetMouseButtonDown(0) || FInput.GetMouseButtonDown(1)) {
			bool rightClick = FInput.GetMouseButtonDown(1);
			seed++;
			// Name rerolls, finish and empty clicks clear this, so only job and appearance changes
			// refresh the avatar and spawn the pop effect.
			bool wasChange = true;
			switch (mouseID) {
				case 0:
					current.firstName = nameGen.GetRandomName(seed);
					wasChange = false;
					break;
				case 1:
					current.lastName = nameGen.GetRandomHouseName(seed);
					wasChange = false;
					break;
				case 2:
					if (rightClick) {
						ci--;
						// A right click at index 0 wraps to the last job, and a left click past
						// the end wraps to 0.
						if (ci <= -1) ci = possibleJobs.Length - 1;
						current.jobType = possibleJobs[ci];
					}
					else {
						ci++;
						if (ci >= possibleJobs.Length) ci = 0;
						current.jobType = possibleJobs[ci];
					}
					break;
				case 3:
					if (rightClick) {
						if (current.hairType == 0) {
							current.hairType = spriteRef.StyleLength() - 1;
						}
						else {
							current.hairType--;
						}
					}
					else {
						if (current.hairType < spriteRef.StyleLength() - 1) {
							current.hairType++;
						}
						else {
							current.hairType = 0;
						}
					}
					break;
				case 4:
					if (rightClick) {
						if (hairColor == 0) {
							hairColor = spriteRef.HairColorLength() - 1;
						}
						else {
							hairColor--;
						}
						current.hairColor = spriteRef.GetHairColor(hairColor);
					}
					else {
						if (hairColor < spriteRef.HairColorLength() - 1) {
							hairColor++;
						}
						else {
							hairColor = 0;
						}
						current.hairColor = spriteRef.GetHairColor(hairColor);
					}
					break;
				case 5:
					if (rightClick) {
						if (skinColor == 0) {
							skinColor = spriteRef.SkinColorLength() - 1;
						}
						else {
							skinColor--;
						}
						current.skinColor = spriteRef.GetSkinColor(skinColor);
					}
					else {
						if (skinColor < spriteRef.SkinColorLength() - 1) {
							skinColor++;
						}
						else {
							skinColor = 0;
						}
						current.skinColor = spriteRef.GetSkinColor(skinColor);
					}
					break;
				case 6:
					wasChange = false;
					Done();
					break;
				default:
					wasChange = false;
					break;
			}
			if (wasChange) {
				avatar.Refresh();
				Instantiate(pop, transform.position + new Vector3(0, 14, -30), Quaternion.identity);
			}
		}

	}

	void Done() {
		current.currentWeapon = new battleWeapon();
		// 0.9 lies between 0 and 1, which starts the blinking countdown in Update.
		timer = 0.9f;
		soundPlayer.PlaySound(0);
		loadingScreen.Go ();
		titleScreen.GiveMan (current);
	}
}
