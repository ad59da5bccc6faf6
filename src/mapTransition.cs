using UnityEngine;

/// <summary>
/// The scene's map transition object, which carries the map's music; the "nomapmusic" cutscene
/// command turns it off through inst.
/// </summary>
public class mapTransition : MonoBehaviour {
	public static mapTransition inst;

	void Awake () {
		inst = this;
	}
}
