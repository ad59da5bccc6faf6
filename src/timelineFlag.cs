/*
 * Places a battle-timeline marker for either a unit or a timed effect. Update hides it once its
 * target is gone or a unit's health is 0 or less. Otherwise it maps the target's time to x, picks
 * a stacking row with GetSpotY and eases truePos toward that spot. LateUpdate writes the rounded
 * position. Unit flags also show an icon for their last queued power.
 */
using UnityEngine;

public class timelineFlag : MonoBehaviour {

	public unit following;
	public TimedBattleEffect followingTBE;

	public SpriteRenderer powerSprite;

	public int ind;

	public int ylevel = 1;

	public manDrawer manDraw;

	Vector2 truePos;

	public uiTimeline parent;

	Vector2 prevTruePos;

	public SpriteRenderer abilityIcon;
	public Sprite atk, grd, heal, inter;

	void Start() {
		truePos = transform.localPosition;
		prevTruePos = truePos;
		if (following != null && following.repMan != null) {
			manDraw.SetMan (following.repMan);
		}
		if (followingTBE != null) {
			powerSprite.sprite = Resources.Load <Sprite>("Totem Powers/" + followingTBE.power.ToLower());
		}
	}

	void Update() {
		if (following == null && followingTBE == null) {
			gameObject.SetActive (false);
			return;
		}
		if (following != null && following.health <= 0) {
			gameObject.SetActive (false);
			return;
		}
		gameObject.SetActive (true);
		if (followingTBE != null) {
			abilityIcon.enabled = false;
			if (manager.GetCurrentState () == 1) {
				return;
			}
			// Time 0..5 maps to x -95..95, so time 2.5 gives 0. Effect rows stack downward from -8
			// in steps of 2.
			float x = -95 + 190 * followingTBE.time / 5f;
			float y = GetSpotY (truePos.x);
			truePos = Vector2.Lerp (truePos, new Vector2 (x, y*-2f - 6f), Time.deltaTime * 8f);
		} else {
			if (following.LastQueuePoint().power != null) {
				abilityIcon.enabled = true;
				ability pow = following.LastQueuePoint ().power;
				if (pow.name == "Interact" || pow.name == "UseItem") {
					abilityIcon.sprite = inter;
				} else if (pow.isHeal) {
					abilityIcon.sprite = heal;
				} else if (pow.guard) {
					abilityIcon.sprite = grd;
				} else {
					abilityIcon.sprite = atk;
				}
			} else {
				abilityIcon.enabled = false;
			}
			if (manager.GetCurrentState () == 1) {
				return;
			}
			// Unit rows sit at 2y - 3: row 1 at -1, row 2 at 1.
			float x = -95 + 190 * following.timeIntoTurn / 5f;
			float y = GetSpotY (truePos.x);
			truePos = Vector2.Lerp (truePos, new Vector2 (x, y*2f - 3f), Time.deltaTime * 8f);
			// The drawn figure uses state 2 while it is still more than 1 unit from its target x.
			if (Mathf.Abs (x - truePos.x) > 1f) {
				manDraw.currentState = 2;
			} else {
				manDraw.currentState = 0;
			}
		}
	}

	void LateUpdate() {
		// The base z is -5 + 0.1y. Highlighted or interacting flags get -10 and selected ones
		// -9.5.
		float z = -5f + 0.1f * truePos.y;
		if (followingTBE != null) {
			if (TimedBattleEffect.interacting == followingTBE) {
				z = -10f;
			}
		} else if (player.inst.highlighting == following) {
			z = -10f;
		} else if (player.inst.selected == following) {
			z = -9.5f;
		}
		transform.localPosition = tools.RoundVector (truePos, z);
	}

	/// <summary>
	/// Starts at row 1 and looks on that row for a flag of the same kind (unit or effect), within 5
	/// x units, that this flag does not beat. On a hit it moves up a row and rescans. The row it
	/// settles on is stored in ylevel for other flags to read.
	/// </summary>
	float GetSpotY(float x) {
		int y = 1;
		bool same = true;
		while (same) {
			same = false;
			for (int i = 0; i < parent.flags.Count; i++) {
				if (parent.flags [i] != null && (following == null) != (parent.flags [i].following == null)) {
					continue;
				}
				if (parent.flags [i] != null && parent.flags [i] != this && parent.flags [i].ylevel == y) {
					if (!Beats (parent.flags [i])) {
						if (Mathf.Abs (parent.flags [i].transform.localPosition.x - x) < 5f) {
							y++;
							same = true;
							break;
						}
					}
				}
			}
		}
		ylevel = y;
		return y;
	}

	/// <summary>
	/// Among effects, the interacting one wins. Among units, the highlighted one wins, then the
	/// selected one. Otherwise the lower ind wins.
	/// </summary>
	bool Beats(timelineFlag tf) {
		if (tf.followingTBE != null) {
			if (TimedBattleEffect.interacting == tf.followingTBE) {
				return false;
			}
			if (TimedBattleEffect.interacting == followingTBE) {
				return true;
			}
			return ind < tf.ind;
		}
		if (player.inst.highlighting == tf.following) {
			return false;
		}
		if (player.inst.highlighting == following) {
			return true;
		}
		if (player.inst.selected == tf.following) {
			return false;
		}
		if (player.inst.selected == following) {
			return true;
		}
		return ind < tf.ind;
	}
}
