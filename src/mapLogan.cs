/*
 * Builds a level-15 Logan character at start and hands it to the manDrawer.
 */
using UnityEngine;

public class mapLogan : MonoBehaviour {

	void Start () {
        man logan = new man();
        logan.level = 15;
        logan.currentCharacter = flamChar.Logan;
        logan.KickStart();

        GetComponent<manDrawer>().SetMan(logan);
	}
}
