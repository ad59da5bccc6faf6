/*
 * Builds a randomly generated man with the current character set to Logan, kick-starts it, and
 * hands it to this object's manDrawer.
 */
using UnityEngine;

public class new_mapAvatar : MonoBehaviour {

	void Start () {
		man m = new man ();
		m.currentCharacter = flamChar.Logan;
		m.GenerateRandom = true;
		m.KickStart ();
		GetComponent<manDrawer>().SetMan (m);
	}
}
