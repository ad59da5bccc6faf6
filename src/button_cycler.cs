/*
 * Text label that cycles through textSet on click: left click moves forward, right click moves
 * back, and both wrap. numSet and stringSet are parallel arrays read at the same index.
 */
using UnityEngine;

public class button_cycler : MonoBehaviour {
	public string[] textSet;
	public int[] numSet;
	public string[] stringSet;
	public int index;
	public Color highlightColor;
	public Color regColor;
	private TextMesh me;
	void Start () {
		me = GetComponent<TextMesh>();
	}
	
	public string GetName() {
		return textSet[index];
	}
	
	/// <summary>
	/// numSet and stringSet need at least as many entries as textSet, or these getters go out of
	/// range.
	/// </summary>
	public int GetCurrentInt() {
		return numSet[index];
	}
	
	public string GetCurrentString() {
		return stringSet[index];
	}
	
	void Update () {
		Vector2 pos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		me.text = textSet[index];
		if (GetComponent<Collider2D>().OverlapPoint(pos)) {
			me.color = highlightColor;
			
			if (FInput.GetMouseButtonDown(0)) {
				index++;
				// With three entries, a left click at index 2 wraps to 0, and a right click at 0
				// goes to 2.
				if (index >= textSet.Length) {index = 0;}
			}
			else if (FInput.GetMouseButtonDown(1)) {
				index--;
				if (index < 0) {index = textSet.Length-1;}
			}
		}
		else {
			me.color = regColor;
		}
	}
}
