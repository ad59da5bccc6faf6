/*
 * Animates one dialogue portrait from a Resources sprite sheet for the current actor and mood,
 * using an anim2D to show an idle frame, a blink or a looping talk cycle. dialogueScreen sets
 * talking and calls SwitchTo, SwitchToInstant and Invis, and Update rebuilds the animation
 * whenever actor, mood or talking change. SwitchActorCoroutine fades out, swaps the actor and
 * waits two frames for Update to reload sprites before fading back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static dialogueController.dialogueModifier;

public class dialogue_speaker : MonoBehaviour {
	public flamChar currentActor;
	private flamChar prevActor = flamChar.None;
	private Sprite[] currentSpriteSet;
	private SpriteRenderer sr;
	private anim2D anim;
	public actorMood mood;
	private actorMood prevMood;
	private bool transitioning;

	public bool talking;
	private bool prevTalking;
	private float blinkTime;
	private float blinkLengthMS = 90f;
	private float talkLengthMS = 250f;
	private float fadeSpeed = 8f;

	public string overrideName = string.Empty;

	public bool Transitioning() {
		return transitioning;
	}

	/// <summary>
	/// Converts a fade duration in seconds to the speed passed to tools.FadeSprite; 0.125 seconds
	/// gives the default 8.
	/// </summary>
	public void SetFadeTransitionTime(float newTime) {
		fadeSpeed = 1f/newTime;
	}

	private void Awake() {
		anim = GetComponent<anim2D>();
		sr = GetComponent<SpriteRenderer>();
		if(anim == null) {
			anim = gameObject.AddComponent<anim2D>();
			anim.loop = true;
			anim.autoKill = false;
			anim.frames = new Sprite[1];
		}
	}

	private void Start() {
	}

	public void Invis() {
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
	}

    private void Update() {
		
		if(sr.sprite == null && currentActor != flamChar.None) {
			UpdateSprites();
		}

		if(prevActor != currentActor || prevMood != mood) {
			prevActor = currentActor;
			prevMood = mood;
			UpdateSprites();
		}
		if(talking != prevTalking) {
			UpdateAnim();
			prevTalking = talking;
		}

		// Blinks count down only while idle; setting blinkTime to 1000 parks the timer until
		// UpdateAnim picks a new delay after the blink.
		if(!talking) {
			blinkTime -= Time.deltaTime;
			if(blinkTime < 0) {
				blinkTime = 1000f;
				StartCoroutine(Blink());
			}
		}
	}

	private void UpdateSprites() {
		currentSpriteSet = GetSprites();
		if(currentSpriteSet == null) {
			return;
		}
		UpdateAnim();
	}

	/// <summary>
	/// Sheets hold eight blink frames first, frame 0 being the idle pose, then talk frames from
	/// index 8; fewer than eight sprites gives a single empty frame. Talking loops frames 8 onward
	/// at 250 ms each, so a twelve-sprite sheet loops four frames. Idle shows frame 0 and schedules
	/// the next blink 1 to 4 seconds out just after talking, else 4 to 9.
	/// </summary>
	private void UpdateAnim() {
		if(currentSpriteSet == null || currentSpriteSet.Length < 8) {
			anim.animating = true;
			anim.frames = new Sprite[1];
			return;
		}
		anim.loop = true;
		if(talking) {
			anim.frameLengthMs = talkLengthMS;
			anim.frames = new Sprite[currentSpriteSet.Length - 8];
			for(int i = 0; i < anim.frames.Length; i++) {
				anim.frames[i] = currentSpriteSet[i + 8];
			}
		} else {
			anim.frameLengthMs = blinkLengthMS;
			if(prevTalking) {
				blinkTime = Random.Range(1f, 4f);
			} else {
				blinkTime = Random.Range(4f, 9f);
			}
			anim.frames = new Sprite[1];
			anim.frames[0] = currentSpriteSet[0];
		}
		anim.currentFrame = 0;
		anim.animating = true;
	}

	/// <summary>
	/// Plays frames 0 to 7 and back to 0 once at 90 ms each, leaving early if talking starts, then
	/// lets UpdateAnim restore idle and reschedule.
	/// </summary>
	public IEnumerator Blink() {
		if(currentSpriteSet == null || currentSpriteSet.Length < 8) {
			yield break;
		}
		anim.frameLengthMs = blinkLengthMS;
		anim.frames = new Sprite[9];
		anim.loop = false;
		for(int i = 0; i < 8; i++) {
			anim.frames[i] = currentSpriteSet[i];
		}
		anim.frames[8] = currentSpriteSet[0];
		anim.currentFrame = 0;
		while(anim.currentFrame < 8) {
			yield return true;
			if(talking) {
				yield break;
			}
		}
		UpdateAnim();
		yield break;
	}

	
	public void SwitchToInstant(flamChar newActor) {
		if(currentActor == newActor) {
			return;
		}
		switchingTo = newActor;
		currentActor = newActor;
		if(currentActor == flamChar.None) {
			currentSpriteSet = new Sprite[12];
			sr.sprite = null;
		}
	}
	/// <summary>
	/// An overrideName of two or more characters wins; otherwise the enum name of the actor being
	/// switched to, empty for None.
	/// </summary>
	public string Name() {
		if(overrideName != null && overrideName.Length > 1) {
			return overrideName;
		}
		return (switchingTo != flamChar.None ? switchingTo.ToString() : string.Empty);
	}
	public flamChar Character() {
		return switchingTo;
	}

	public flamChar switchingTo = flamChar.None;
	/// <summary>
	/// Fading to None clears the actor after the fade. Any other actor sets switchingTo first, so
	/// Name and Character report it during the transition. It also stops running coroutines,
	/// including a blink.
	/// </summary>
	public IEnumerator SwitchTo(flamChar newActor) {
		if(newActor == currentActor) {
			yield break;
		}
		if(newActor == flamChar.None) {
			yield return StartCoroutine(tools.FadeSprite(sr, false, fadeSpeed));
			switchingTo = newActor;
			currentActor = newActor;
			currentSpriteSet = new Sprite[12];
			sr.sprite = null;
			yield break;
		}
		switchingTo = newActor;
		StopAllCoroutines();
		yield return StartCoroutine(SwitchActorCoroutine(newActor));
		yield break;
	}
	private Coroutine lastSwitch;
	public Coroutine SwitchRtn(flamChar newActor) {
		if(lastSwitch != null) {
			StopCoroutine(lastSwitch);
		}
		lastSwitch = StartCoroutine(SwitchTo(newActor));
		return lastSwitch;
	}

	private bool fading;
	public IEnumerator SwitchActorCoroutine(flamChar newActor) {
		if(newActor == currentActor) {
			yield break;
		}
		fading = true;

		transitioning = true;
		yield return StartCoroutine(tools.FadeSprite(sr, false, fadeSpeed));
		currentActor = newActor;
		if(currentActor == flamChar.None) {
			currentSpriteSet = new Sprite[12];
			sr.sprite = null;
		}
		// The two frames give Update time to see the new currentActor and load its sprites into
		// anim2D before frame 0 is shown.
		yield return true;
		yield return true;
		sr.sprite = GetComponent<anim2D>().frames[0];
		yield return new WaitForSeconds(0.05f);
		yield return StartCoroutine(tools.FadeSprite(sr, true, fadeSpeed));
		fading = false;
		transitioning = false;
		yield break;
	}

	public float GetAlpha() {
		return sr.color.a;
	}

	/// <summary>
	/// Loads "dialogue/newChars/&lt;actor&gt;" plus "_&lt;mood&gt;" for a non-default mood, both
	/// lowercased. It falls back to the moodless sheet when the mood sheet has one sprite or none.
	/// </summary>
	public Sprite[] GetSprites() {
		string s = "dialogue/newChars/" + currentActor.ToString().ToLower();
		switch(mood) {
			case default(actorMood):
				break;
			default:
				s += "_" + mood.ToString().ToLower();
				break;
		}
		Sprite[] sprites = Resources.LoadAll<Sprite>(s);

		if(sprites == null || sprites.Length <= 1) {
			sprites = Resources.LoadAll<Sprite>("dialogue/newChars/" + currentActor.ToString().ToLower());
		}
		if(sprites == null) {
			sprites = new Sprite[12];
			sr.sprite = null;
		}
		return sprites;
	}
}
