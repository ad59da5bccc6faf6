/*
 * Makes the parent civilian call out lines in turn while the avatar moves inside this collider,
 * one line per distanceBetweenThings units walked.
 */
using UnityEngine;

public class uhr_timeToDance : MonoBehaviour {
	public civilianDialogueString[] thingsToYell;
	Collider2D col;
	public float distanceBetweenThings = 32;
	Vector2 prevPos;
	float distance;
	int index = 0;

	void Awake() {
		col = GetComponent<Collider2D>();
	}

	void Update () {
		if (peacefulAvatar.inst == null) {
			return;
		}
		if (col.OverlapPoint(peacefulAvatar.inst.TruePos())) {
			// A prevPos of zero marks that the avatar was outside last frame, so the first frame
			// inside only records a position.
			if (prevPos == Vector2.zero) {
			} else {
				distance += (peacefulAvatar.inst.TruePos() - prevPos).magnitude;
				// Surplus distance carries over: with 32 per line, reaching 35 shows a line and
				// keeps 3; index wraps to 0 after the last line.
				if (distance > distanceBetweenThings) {
					distance -= distanceBetweenThings;
					civilianDialogueBox.AssignDialogue(transform.parent.GetComponent<civilian>(), thingsToYell[index], false);
					civilianDialogueBox.inst.passiveDialogue = true;
					index++;
					if (index >= thingsToYell.Length) {
						index = 0;
					}
				}
			}
			prevPos = peacefulAvatar.inst.TruePos();
		} else {
			prevPos = Vector2.zero;
		}
	}
}
