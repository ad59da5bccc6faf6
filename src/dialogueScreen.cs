/*
 * Drives the cutscene dialogue overlay: a camera laying out two speaker portraits, a name label, a
 * typed text line, two box sprites and a pointer that slides toward the speaker. StartDialogue
 * picks the side, writes the name and hands the line to the readOut on currentText. Update then
 * sets each dialogue_speaker's talking flag until readOut reports done. FadeIn and FadeOut bracket
 * a scene by ramping the box alphas, and the statics inst and doingCutscene expose the screen and
 * cutscene state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class dialogueScreen : MonoBehaviour {
	/// <summary>
	/// Set once FixPositions has passed its two-frame wait; until then Update starts FixPositions
	/// again every frame.
	/// </summary>
	private bool b;
	private bool isOn;
	private Font baseFont;
	private Camera cam;
	private Scene prevScene;
	/// <summary>
	/// -1 hides the dialogue pointer, 0 places it at the left speaker, 1 at the right.
	/// </summary>
	private int currentPointerPos = -1;

	public void ResetFont() {
		currentText.font = baseFont;
		currentText.transform.localScale = Vector3.one;
	}

	private void Awake() {
		baseFont = currentText.font;
		// isOn keeps the camera's enabled state as set in the scene; FixPositions re-enables the
		// camera when it was on.
		isOn = GetComponent<Camera>().enabled;
		GetComponent<Camera>().enabled = false;

		name.lineSpacing = 1f;
		currentText.lineSpacing = 0.75f;

		cam = GetComponent<Camera>();
		cam.enabled = true;
	}
	public dialogue_speaker leftSpeaker;
	public dialogue_speaker rightSpeaker;

	public Vector3 leftPos = Vector3.zero;
	public Vector3 rightPos = Vector3.zero;

	public Vector2 leftPositionOverride = Vector2.zero;
	public Vector2 rightPositionOverride = Vector2.zero;

	public Vector2 desiredLeftPosition = Vector2.zero;
	public Vector2 desiredRightPosition = Vector2.zero;


	public GameObject dBoxAnchor;

	public TextMesh name;
	public TextMesh currentText;
	public SpriteRenderer boxSprite;

	public speakerType currentSpeaker = speakerType.None;

	public SpriteRenderer box2;
	public confirmSprite confirmIcon;

	
	
	// Use this for initialization
	void Start() {
		// The screen only runs as a child of an fgm object; otherwise it deactivates itself before
		// registering as inst.
		if((transform == null) || (transform.parent == null) || (transform.parent.GetComponent<fgm>() == null)) {
			gameObject.SetActive(false);
			return;
		}
		inst = this;
		confirmIcon.transform.localPosition += new Vector3(0, 12f, 0f);
	}
	public enum speakerType {
		None,
		Left,
		Right,
		Named,
    }
	public static bool doingCutscene;
	public static dialogueScreen inst;
	public GameObject dialoguePointer;
	public SpriteRenderer bg;
	void Update() {
		// A scene change while the box is visible triggers an instant FadeOut, clearing both
		// portraits and the text.
		if(SceneManager.GetActiveScene() != prevScene) {
			prevScene = SceneManager.GetActiveScene();
			if(visible) {
				StartCoroutine(FadeOut(true));
			}
		}


		
		if(currentText.GetComponent<readOut>().done) {
			currentText.GetComponent<readOut>().talkSound = null;
		}

		if(!b) {
			StartCoroutine(FixPositions());
		}

		if(currentPointerPos == -1) {
			dialoguePointer.SetActive(false);
		} else {
			if(!dialoguePointer.activeSelf) {
				// On first appearing the pointer starts 90 units out from the speaker, and the
				// Lerp below slides it in to 36 units. At 12 times deltaTime that closes about 20%
				// of the gap per frame at 60 fps.
				dialoguePointer.SetActive(true);
				if(currentPointerPos == 0) {
					dialoguePointer.transform.position = leftSpeaker.transform.position + new Vector3(90f, -40f, -10f);
				} else {
					dialoguePointer.transform.position = rightSpeaker.transform.position + new Vector3(-90f, -40f, -10f);
				}
			}
			if(currentPointerPos == 0) {
				dialoguePointer.GetComponent<SpriteRenderer>().flipX = false;
				dialoguePointer.transform.position = Vector3.Lerp(dialoguePointer.transform.position, leftSpeaker.transform.position + new Vector3(36f, -40f, -10f),
					12f * Time.deltaTime);
			} else {
				dialoguePointer.GetComponent<SpriteRenderer>().flipX = true;
				dialoguePointer.transform.position = Vector3.Lerp(dialoguePointer.transform.position, rightSpeaker.transform.position + new Vector3(-36f, -40f, -10f),
					12f * Time.deltaTime);
			}
		}

		// Only the speaker on the current side animates while text is still typing, and not at all
		// for silent lines; once readOut is done both stop.
		bool talking = !currentText.GetComponent<readOut>().done;
		if(currentText.GetComponent<readOut>().done) {
			leftSpeaker.talking = false;
			rightSpeaker.talking = false;
		}
		if(talking && left) {
			leftSpeaker.talking = !currentlySilent;
			rightSpeaker.talking = false;
		}
		if(talking && !left) {
			rightSpeaker.talking = !currentlySilent;
			leftSpeaker.talking = false;
		}
	}

	/// <summary>
	/// Sizes the camera and waits two frames. It then anchors the portraits at one and two thirds
	/// of the screen width along the bottom edge, the dialogue box at bottom centre and box2 at top
	/// centre, each passed through tools.RoundVector. The text sits 48 units left of the left
	/// portrait.
	/// </summary>
	public IEnumerator FixPositions() {
		cam.orthographicSize = fitWithScreen.GetOrth(140f, false, false);
		yield return true;
		yield return true;
		if(isOn) {
			cam.enabled = true;
		}
		b = true;
		leftSpeaker.transform.position =
				tools.RoundVector(cam.ScreenToWorldPoint(
				new Vector3(Screen.width / 3f, 0f, 0f)) +
				new Vector3(-4, 48f * leftSpeaker.transform.localScale.y + 52, 0),
				cam.transform.position.z + 200f) + new Vector3(0.1f, 0.1f, 0f);
		rightSpeaker.transform.position =
			tools.RoundVector(cam.ScreenToWorldPoint(
			new Vector3(Screen.width * 2 / 3f, 0f, 0f)) +
			new Vector3(4, 49f * leftSpeaker.transform.localScale.y + 52, 0),
			cam.transform.position.z + 200f) + new Vector3(0.1f, 0.1f, 0f);
		leftPos = leftSpeaker.transform.localPosition;
		rightPos = rightSpeaker.transform.localPosition;
		dBoxAnchor.transform.position = tools.RoundVector(cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0f, 0f)),
			cam.transform.position.z + 125f) + new Vector3(0f, 8f);

		box2.transform.position = tools.RoundVector(cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height, 0f)),
			cam.transform.position.z + 225f) + new Vector3(0f, -8f);

		currentText.transform.localPosition = new Vector3(leftSpeaker.transform.localPosition.x - 48f, 38f, -90f);
	}

	public bool GetDone() {
		return currentText.GetComponent<readOut>().done;
	}

	public void Skip() {
		if(!GetDone()) {
			currentText.GetComponent<readOut>().instantFinish = true;
		}
	}

	/// <summary>
	/// True when every character is a space or a period, so "..." or an empty string counts as
	/// silent while "Hi." does not.
	/// </summary>
	private bool SilentString(string s) {
		foreach(char c in s.ToCharArray()) {
			if(!(c == ' ' || c == '.')) {
				return false;
			}
		}
		return true;
    }

	/// <summary>
	/// The side chooses which portrait supplies the name and character and where the name label
	/// sits. A silent string forces silent, which keeps the mouth still in Update. The name is
	/// right-anchored 48 units past the right portrait or left-anchored 48 units before the left
	/// one. The text is emptied before readOut types the line.
	/// </summary>
	public void StartDialogue(bool isLeft, string dialogue, bool silent = false, string overrideName = "") {
		if(SilentString(dialogue)) {
			silent = true;
		}
		left = isLeft;
		cam.orthographicSize = fitWithScreen.GetOrth(140f, false, false);
		currentlySilent = silent;

		fgm.cutscene = true;
		if(manager.inst != null) {
		}
		doingCutscene = true;
		currentSpeaker = speakerType.Named;
		flamChar fc = flamChar.None;
		if(isLeft) {
			currentPointerPos = 0;
			currentSpeaker = speakerType.Left;
			left = true;
			string c = leftSpeaker.Name();
			fc = leftSpeaker.Character();
			name.GetComponent<readOut>().SetText(c);
		} else {
			currentPointerPos = 1;
			currentSpeaker = speakerType.Right;
			fc = rightSpeaker.Character();
			left = false;
			string c = rightSpeaker.Name();
			name.GetComponent<readOut>().SetText(c);
		}
		if(currentText.GetComponent<misc_dancer>() != null) {
			if(fc == flamChar.Spirit) {
				currentText.GetComponent<misc_dancer>().active = true;
            } else {
				currentText.GetComponent<misc_dancer>().active = false;
			}
		}
		if(!isLeft) {
			name.anchor = TextAnchor.UpperRight;
			name.transform.localPosition = new Vector3(rightSpeaker.transform.localPosition.x + 48f, 46f, -90f);
		} else {
			name.anchor = TextAnchor.UpperLeft;
			name.transform.localPosition = new Vector3(leftSpeaker.transform.localPosition.x - 48f, 46f, -90f);
		}
		currentText.text = string.Empty;
		currentText.GetComponent<readOut>().instantFinish = false;
		currentText.GetComponent<readOut>().sigian = IsSigian(fc);
		currentText.GetComponent<readOut>().SetText(dialogue);
	}

	/// <summary>
	/// Returns true only for Gregor, Felina, Ruinnost and Roland; StartDialogue passes the result
	/// to readOut.sigian.
	/// </summary>
	public static bool IsSigian(flamChar fc) {
		switch(fc) {
			case flamChar.Gregor:
			case flamChar.Felina:
			case flamChar.Ruinnost:
			case flamChar.Roland:
				return true;
			default:
				return false;
		}
    }

	public static float defaultTimeBetweenSay = 90f;
	public static float defaultTimePerCharMS = 35f;

	/// <summary>
	/// Blanks both labels and hides the pointer; FadeIn and FadeOut call it before changing the box
	/// alpha.
	/// </summary>
	public void SetNone() {
		name.text = string.Empty;
		name.GetComponent<readOut>().SetInstantText(string.Empty);
		currentText.text = string.Empty;
		currentText.GetComponent<readOut>().SetText(string.Empty);

		currentPointerPos = -1;
	}

	public void SetActive(bool b) {
		doingCutscene = false;
		if(manager.inst != null) {
		}

		fgm.cutscene = false;
	}

	public bool left = true;
	private bool currentlySilent;
	public bool visible;

	public static bool fadingOut;
	/// <summary>
	/// Hides both portraits and clears the text, then raises both box alphas from 0 to 1 at 4 per
	/// second, about a quarter second, using boxSprite's colour.
	/// </summary>
	public IEnumerator FadeIn() {
		float t = 0f;
		leftSpeaker.Invis();
		rightSpeaker.Invis();
		SetNone();
		Color c = boxSprite.color;
		visible = true;
		while(t < 1f) {
			t += Time.deltaTime * 4f;
			if(t > 1f) {
				t = 1f;
			}
			boxSprite.color = new Color(c.r, c.g, c.b, t);
			box2.color = new Color(c.r, c.g, c.b, t);
			yield return true;
		}
	}

	/// <summary>
	/// With fast, portraits clear instantly and t drops to 0 on the first pass, so the boxes vanish
	/// in one frame. Otherwise portraits fade through SwitchTo and the boxes fade over about a
	/// quarter second. fadingOut stays true until the loop ends.
	/// </summary>
	public IEnumerator FadeOut(bool fast = false) {
		fadingOut = true;
		float t = 1f;
		if(!fast) {
			StartCoroutine(leftSpeaker.SwitchTo(flamChar.None));
			StartCoroutine(rightSpeaker.SwitchTo(flamChar.None));
		} else {
			leftSpeaker.SwitchToInstant(flamChar.None);
			rightSpeaker.SwitchToInstant(flamChar.None);
		}
		SetNone(); visible = false;
		Color c = boxSprite.color;
		while(t > 0f) {
			t -= Time.deltaTime * 4f;
			if(fast) {
				t = 0f;
			}
			if(t < 0f) {
				t = 0f;
			}
			boxSprite.color = new Color(c.r, c.g, c.b, t);
			box2.color = new Color(c.r, c.g, c.b, t);
			yield return true;
		}
		fadingOut = false;
	}
}
