/*
 * Deletes the saved "nextLevel" PlayerPrefs key when the scene starts.
 */
using UnityEngine;

public class playerPrefsDebugClear : MonoBehaviour {
	void Start(){
		PlayerPrefs.DeleteKey ("nextLevel");
	}
}
