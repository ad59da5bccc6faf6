/*
 * While the followed readOut is still printing, shows a random talk frame and swaps to a different
 * random frame every frameTimeMS milliseconds; once the reader reports done, it shows noTalk.
 */
using UnityEngine;

public class charTalk : MonoBehaviour {

	public bool active = true;
	public readOut followThis;

	public Sprite noTalk;
	public Sprite[] talkFrames;

	float timer = 0f;
	bool animating = false;
	public float frameTimeMS = 50f;
	int currentFrame;

	void Update() {
		Random.InitState(System.DateTime.Now.Millisecond);
		if (!followThis.done && !animating) {
			animating = true;
			currentFrame = Random.Range(0, talkFrames.Length);
			GetComponent<SpriteRenderer>().sprite = talkFrames[currentFrame];
			timer = frameTimeMS / 1000f;
		}


		if (animating) {
			timer -= Time.deltaTime;
			if (timer < 0f) {
				if (followThis.done) {
					GetComponent<SpriteRenderer>().sprite = noTalk;
					animating = false;

				} else {
					timer = frameTimeMS / 1000f;
					// The added step is 1 to Length-2, so with at least three frames the next
					// frame always differs, e.g. with 4 frames at frame 3, adding 1 or 2 wraps to
					// 0 or 1.
					currentFrame += Random.Range(1, talkFrames.Length - 1);
					if (currentFrame >= talkFrames.Length) currentFrame -= talkFrames.Length;
					GetComponent<SpriteRenderer>().sprite = talkFrames[currentFrame];
					Debug.Log(currentFrame);
				}
			}
		}
	}
}
