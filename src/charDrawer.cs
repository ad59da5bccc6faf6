/*
 * On Start, builds a random, unnamed level-15 man for the assigned flamChar and hands it to the
 * sibling manDrawer to display.
 */
using UnityEngine;

public class charDrawer : MonoBehaviour {

	public flamChar character;

	public bool facingUp;
	public bool facingLeft;

	man m;
	// Use this for initialization
	void Start () {
		m = new man();
		m.level = 15;
		m.noName = true;
		m.GenerateRandom = true;
		m.currentCharacter = character;
		m.KickStart();
		GetComponent<manDrawer>().SetMan(m);
	}

}
