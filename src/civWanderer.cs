/*
 * Makes a civilian wander around its starting point. It alternates between idle waits and walks of
 * random length, moving toward a random nearby point, or back home once it is too far away. While
 * its own dialogue is open, it stops once and turns to face the player avatar.
 */
using UnityEngine;

public class civWanderer : MonoBehaviour {
	Vector2 home;

	public bool disable;
	public float distanceToReturn = 64f;
	peaceActor pAct;
	peaceDrawer pd;

	bool walking;

	Vector2 travel;

	float t;

	public float walkSpeed = 8;

	public float intervalMin = 2f, intervalMax = 3f;
	public float walkTimeMin = 1f, walkTimeMax = 2f;

	void Start () {
		pAct = GetComponent<peaceActor>();
		pd = GetComponent<peaceDrawer>();
		pd.truePos = transform.position;
		home = pd.truePos;
		// A random first delay keeps civilians from all starting to move together.
		t = Random.Range(0f, intervalMax);
	}
	bool b;
	void Update () {

		if (civilianDialogueBox.reading && civilianDialogueBox.currentCivilian == GetComponent<civilian>()) {
			// b makes the stop-and-face step run only once per conversation; it is set again
			// whenever this civilian is not being read.
			if (b) {
				pAct.desired = pd.truePos;
				b = false;
				walking = false;
				t = Random.Range(intervalMin, intervalMax);
				pd.running = false;
				Vector2 dif = peacefulAvatar.inst.TruePos() - pd.truePos;
				if (dif.x > 0)
					pd.facingLeft = false;
				if (dif.x < 0)
					pd.facingLeft = true;
				if (dif.y > 0)
					pd.facingUp = true;
				if (dif.y < 0)
					pd.facingUp = false;
			}
			return;
		}
		else {
			
			b = true;
		}

		if (disable) return;
		t -= Time.deltaTime;
		if (t < 0f) {
			Random.InitState(System.DateTime.Now.Millisecond);
			walking = !walking;
			if (walking) {
                
				t = Random.Range(walkTimeMin, walkTimeMax);
				// Beyond distanceToReturn (64 by default), the walk heads straight home.
				if ((pd.truePos - home).magnitude > distanceToReturn) {
					pAct.MoveTo(home);
					travel = home - pd.truePos;
				}
				else {
					travel = Random.insideUnitCircle;
					// If an obstacle lies within distanceToReturn + 4 along the random direction,
					// the walk goes toward home instead.
					if (Physics2D.Raycast(pd.truePos, travel.normalized, distanceToReturn + 4, (int)abilityPrefabs.inst.fullObstMask).collider != null) {
						travel = (home - pd.truePos);
					}
					pAct.MoveTo(pd.truePos + travel.normalized * distanceToReturn);
				}
			}
			else {
				t = Random.Range(intervalMin, intervalMax);
			}
		}

	}

	void LateUpdate() {
		// Depth follows height, e.g. y = 200 gives z = 2.
		transform.position = tools.RoundVector(pd.truePos, pd.truePos.y * 0.01f);
	}
}
