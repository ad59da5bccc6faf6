/*
 * Fills one post-battle card for a party member and animates experience gain into it. SetMan hides
 * the card for null. Otherwise it tints the background and toggles the skull for alive or dead,
 * loads the first sprite in the character's resource folder as the face, and seeds currentExp from
 * the member's experience. AddExperienceRtn must run after SetMan, since it reads current and
 * currentExp. It raises currentExp while levelling up through man.LevelUp, and writes the rounded
 * total back to experience at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewPostBattleCharCard : MonoBehaviour {

	private ExperienceDisplay ed;
	public Image face;
	public StatDisplay stats;

	void Awake() {
		ed = GetComponent<ExperienceDisplay>();
	}

	/// <summary>
	/// Set by SetMan; while it is non-null, Update shows its level every frame.
	/// </summary>
	private man current;
	public TextMesh level;
	/// <summary>
	/// Running experience shown on the bar. It stays fractional during the animation and is rounded
	/// into current.experience only at the end.
	/// </summary>
	private float currentExp;

	public void SetMan(man m, bool alive = true) {
		if (m == null) {
			current = null;
			base.gameObject.SetActive(false);
			return;
		}
		// DEAD
		if (alive) {
			BG.color = aliveColor;
			skull.gameObject.SetActive(false);
		} else {
			BG.color = deadColor;
			skull.gameObject.SetActive(true);
		}

		base.gameObject.SetActive(true);
		current = m;

		Sprite[] d = Resources.LoadAll<Sprite>("dialogue/newChars/" + m.currentCharacter.ToString().ToLower());
		if (d == null || d.Length == 0) {
			face.sprite = null;
		} else {
			face.sprite = d[0];
		}

		// move so eyes are in middle
		face.transform.localPosition = -characterManager.GetEyePosition(m.currentCharacter);

		// stats neutral page
		stats.SetStats(m);

		currentExp = m.experience;
		ed.Set(m.experience, m.ExperienceToLevel());

		// The mouse-over text is set only if a child named FaceHolder carries a menuMouseOver;
		// otherwise this step does nothing.
		Transform mouseoverTrans = transform.Find("FaceHolder");
		if (mouseoverTrans != null) {
			menuMouseOver mouseover = mouseoverTrans.GetComponent<menuMouseOver>();
			if (mouseover != null) {
				mouseover.defaultText = m.currentCharacter.ToString();
				if (!alive) {
					mouseover.defaultText += " (Dead)";
				}
			}
		}
		
	}

	public IEnumerator AddExperienceRtn(int exp) {
		float expLeft = exp;
		float t = 0.07f;
		// The rate, in experience per second, starts at half the level cost and grows by 100 per
		// second. Once it passes the cost it is set to 1.2 times the cost. Example: with a cost of
		// 100 it starts at 50, reaches 100 after 0.5 s, and on the next frame becomes 120.
		float change = current.ExperienceToLevel() / 2f;
		bool boop = false;
		while (expLeft > 0) {
			// A tick sound plays first after 0.07 s and then every 0.14 s, pitched higher as the
			// bar fills.
			t -= Time.deltaTime;
			if (t < 0) {
				t += 0.14f;
				boop = true;
			}
			if (boop) {
				soundPlayer.PlayFromResources("sounds/smallboop2", 0.7f, 1f + 6*(currentExp / current.ExperienceToLevel())/2);
				boop = false;
			}
			yield return true;

			change += Time.deltaTime * 100;
			if (change > current.ExperienceToLevel()) {
				change = current.ExperienceToLevel() * 1.2f;
			}

			// The final step adds only what remains, so the total added equals exp exactly.
			if (expLeft > change * Time.deltaTime) {
				currentExp += change * Time.deltaTime;
				expLeft -= change * Time.deltaTime;
			} else {
				currentExp += expLeft;
				expLeft = 0;
			}

			ed.Set((int)currentExp, current.ExperienceToLevel());
			// The test is strictly greater, so landing exactly on the cost does not level up. Each
			// pass handles at most one level-up, after a one-frame pause, and the excess carries
			// into the new level.
			if (currentExp > current.ExperienceToLevel()) {
				yield return true;
				currentExp -= current.ExperienceToLevel();
				current.LevelUp();
				TotemMenu.Flash(ed.barUnderObject.transform.parent.gameObject, false);
				soundPlayer.PlaySound(26);
			}
		}
		ed.Set((int)currentExp, current.ExperienceToLevel());
		current.experience = Mathf.RoundToInt(currentExp);
	}

	private void Update() {
		if (current != null) {
			level.text = current.level.ToString();
		}
	}

	public SpriteRenderer BG;
	public Color aliveColor;
	public Color deadColor;
	public GameObject skull;
}
