using UnityEngine;
using UnityEngine.SceneManagement;

//listens for active scene to change and then calls Refresh, setting this object's children active or inactive
public class ToggleObjectsForWorldMap : MonoBehaviour {
	//a list of objects to be activated if active scene is the worldmap scene
	public GameObject[] worldMapOnly;

	//list of objects to be activated if scene is nonstandard: ie battle scenes, caravan scene, transition scenes, etc.
	public GameObject[] battleOnly;

	private string prevScene = string.Empty;

	void Update () {
		//refresh if the active scene changes
		string s = SceneManager.GetActiveScene ().name;
		// Refreshes once per scene change rather than every frame; starting from an empty name
		// makes the first Update always refresh.
		if (s != prevScene) {
			prevScene=s;
			Refresh ();
		}
	}
	void Refresh(){
		foreach(GameObject o in worldMapOnly){
			o.SetActive(AbbolMap.Active()); //worldmap stuff only active for worldmap
		}
		foreach(GameObject o in battleOnly){
			// Battle objects show whenever a spawnAllies instance exists, which covers any scene
			// that has one.
			o.SetActive(spawnAllies.inst!=null); //battle stuff only for battles
		}
	}
}
