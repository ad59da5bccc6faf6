/*
 * Layers an eye sprite over a mouth sprite, each loaded from its own Resources sheet for the
 * current actor and optional mood. Update picks the mouth frame from talking and steps a blink
 * countdown on a fixed tick. SwitchActorCoroutine hides the portrait, loads the new actor's sheets
 * and fades it back in, and sheet reloads in Update are skipped while fading is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dialogue_speakerOLD : MonoBehaviour {
	public flamChar currentActor;
	private flamChar prevActor = flamChar.None;
	private Sprite[] currentSpriteSet;
	private Sprite[] eyeSprites;

	public SpriteRenderer eyes;

	public dialogueController.dialogueModifier.actorMood mood;
	private dialogueController.dialogueModifier.actorMood prevMood;

	private float eyeTimer;
	public bool talking;
	public float talkFrameTime = 0.2f;
	private float eyeFrameTime = 0.07f;
	private int currentFrame;
	private float talkTimer;
	/// <summary>
	/// Counts eye ticks down to the next blink; Start seeds it with an even value from 20 to 38.
	/// </summary>
	private int eyeFrame = 24;

	private bool prevTalking;

	private bool transitioning;

	public bool Transitioning() {
		return transitioning;
	}
	// Use this for initialization
	void Start() {
		eyeFrame = Random.Range(10, 20) * 2;
	}

	private float fadeTransitionTime = 0.15f;

	public void SetFadeTransitionTime(float newTime) {
		fadeTransitionTime = newTime;
	}

    // Update is called once per frame
    void Update() {

		SpriteRenderer sr = GetComponent<SpriteRenderer>();

		if(prevTalking != talking) {
			// A change in talking nearly empties the timer, so the countdown below picks a new
			// mouth frame almost at once.
			talkTimer = 0.01f;
		}

		if(currentActor == flamChar.None) {
			sr.sprite = null;
			eyes.sprite = null;
			return;
		}
		if(currentSpriteSet == null) {
			currentSpriteSet = Resources.LoadAll<Sprite>("dialogue/chars/mouth_" + currentActor.ToString().ToLower());
		}

		if(!fading) {
			if(eyeSprites == null || prevMood != mood) {
				eyeSprites = GetEyes();
				currentSpriteSet = GetMouths();
				prevMood = mood;
			}
		    
		}

		if(!talking) {
			sr.sprite = currentSpriteSet[0];
		} else {
			talkTimer -= Time.deltaTime;
			if(talkTimer <= 0) {
				talkTimer += talkFrameTime;
				// Mouth sprites 1 to 3 form the talk cycle. Stepping by 1 or 2 and wrapping at 3
				// always changes the frame: from index 2 a step of 2 gives 4, wrapped to 1,
				// showing sprite 2.
				currentFrame += Random.Range(1, 3);
				if(currentFrame >= 3) {
					currentFrame -= 3;
				}
				sr.sprite = currentSpriteSet[1 + currentFrame];
			}
		}

		// Each 0.07 s tick lowers eyeFrame, and values 4 down to 0 show eye sprites 1, 2, 3, 2, 1
		// as a five-tick blink. Below 0 the countdown restarts at an even value from 60 to 78,
		// about 4.2 to 5.5 seconds.
		eyeTimer -= Time.deltaTime;
		if(eyeTimer <= 0) {
			eyeTimer += eyeFrameTime;
			eyeFrame--;
			if(eyeFrame < 0) {
				eyeFrame = Random.Range(30, 40) * 2;
			}
			if(eyeFrame == 0 || eyeFrame == 4) {
				eyes.sprite = eyeSprites[1];
			} else if(eyeFrame == 1 || eyeFrame == 3) {
				eyes.sprite = eyeSprites[2];
			} else if(eyeFrame == 2) {
				eyes.sprite = eyeSprites[3];
			} else {
				eyes.sprite = eyeSprites[0];
			}
		}
		prevTalking = talking;
    }

	public void SwitchTo(flamChar newActor) {
		StartCoroutine(SwitchActorCoroutine(newActor));
	}

	public void Invis() {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
		eyes.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
	}

	private bool fading;
	/// <summary>
	/// Stashes talking and forces it false during the switch. The mouth renderer's alpha stays 0
	/// while only the eyes fade, one full fade per fadeTransitionTime seconds. The mouth snaps back
	/// to full alpha after the eyes finish fading in.
	/// </summary>
	public IEnumerator SwitchActorCoroutine(flamChar newActor) {
		if(currentActor == newActor) {
			yield break;
		}
		fading = true;

		bool temp = talking;
		talking = false;

		float alp = GetComponent<SpriteRenderer>().color.a;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);

		while(alp > 0f) {
			alp -= Time.deltaTime / fadeTransitionTime;

			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
			eyes.color = new Color(sr.color.r, sr.color.g, sr.color.b, alp);
			yield return true;
		}
		eyes.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
		// A switch to None clears currentActor and ends the fade with the portrait hidden.
		if(newActor == flamChar.None) {
			currentActor = newActor;
			talking = temp;
			fading = false;
			yield break;
		}
		// One frame passes before loading the new sheets and two after, before the fade-in starts.
		yield return true;
		currentSpriteSet = Resources.LoadAll<Sprite>("dialogue/chars/mouth_" + newActor.ToString().ToLower());
		eyeSprites = Resources.LoadAll<Sprite>("dialogue/chars/eyes_" + newActor.ToString().ToLower());
		sr.sprite = currentSpriteSet[0];
		eyes.sprite = eyeSprites[0];
		currentActor = newActor;
		talking = temp;
		yield return true;
		yield return true;
		while(alp < 1f) {
			alp += Time.deltaTime / fadeTransitionTime;
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
			eyes.color = new Color(sr.color.r, sr.color.g, sr.color.b, alp);
			yield return true;
		}
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
		fading = false;
		yield break;
	}

	/// <summary>
	/// Builds "dialogue/chars/eyes_&lt;actor&gt;" plus "_&lt;mood&gt;" for a non-default mood, both
	/// lowercased. It falls back to the moodless sheet when the mood sheet has one sprite or none.
	/// </summary>
	public Sprite[] GetEyes() {
		string s = "dialogue/chars/eyes_" + currentActor.ToString().ToLower();
		switch(mood) {
			case default(dialogueController.dialogueModifier.actorMood):
				break;
			default:
				s += "_" + mood.ToString().ToLower();
				break;
		}

		Sprite[] sprites = Resources.LoadAll<Sprite>(s);

		if(sprites == null || sprites.Length <= 1) {
			sprites = Resources.LoadAll<Sprite>("dialogue/chars/eyes_" + currentActor.ToString().ToLower());
		}
		return sprites;
	}

	/// <summary>
	/// Same lookup as GetEyes, for the mouth sheet.
	/// </summary>
	public Sprite[] GetMouths() {
		string s = "dialogue/chars/mouth_" + currentActor.ToString().ToLower();
		switch(mood) {
			case default(dialogueController.dialogueModifier.actorMood):
				break;
			default:
				s += "_" + mood.ToString().ToLower();
				break;
		}

		Sprite[] sprites = Resources.LoadAll<Sprite>(s);

		if(sprites == null || sprites.Length <= 1) {
			sprites = Resources.LoadAll<Sprite>("dialogue/chars/mouth_" + currentActor.ToString().ToLower());
		}
		return sprites;
	}
}
