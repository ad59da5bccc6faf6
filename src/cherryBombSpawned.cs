/*
 * Bomb that waits one turn. After the manager state has been 0 once, it swaps its animation
 * frames, counts itself in objectsActive and keeps mob.mobActing set. When the turn timer reaches
 * the value recorded at Start, it shows the explosion, plays sounds, uncounts itself and disables
 * itself.
 */
using UnityEngine;

public class cherryBombSpawned : MonoBehaviour {

	Sprite[] frames;
	public GameObject explosion;

	// Use this for initialization
	void Start () {
		expTime = manager.inst.GetTurnTimer();
		frames = Resources.LoadAll<Sprite>("cherryBomb");

	}

	float expTime;
	bool itsNextTurn, changed;
	void FixedUpdate () {
		if (itsNextTurn) {
			// While the state is 0, the countdown is paused.
			if (manager.GetCurrentState() == 0) return;
			if (manager.inst.GetTurnTimer() >= expTime) {
				explosion.SetActive(true);
				GetComponent<SpriteRenderer>().enabled = false;
				soundPlayer.PlayFromResources("sounds/bloom", 1f, 1f);
				soundPlayer.PlayFromResources("sounds/cannonhit", 1f, 1f);
				manager.objectsActive--;
				this.enabled = false;
			}
			else {
				if (!changed) {
					changed = true;
					manager.objectsActive++;
					Debug.Log(frames.Length);
					anim2D a = GetComponent<anim2D>();
					for (int i = 0; i < a.frames.Length; i++) {
						// Fills the animator with the loaded cherryBomb sprites from index 12
						// onward.
						a.frames[i] = frames[i+12];
					}
				}
				mob.mobActing = true;
			}
		}
		else {
			if (manager.GetCurrentState() == 0) itsNextTurn = true;
		}
	}
}
