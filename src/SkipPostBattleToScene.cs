using UnityEngine;

/// <summary>
/// Placed in a battle scene, the win goes straight to toScene after a key press instead of the
/// post-battle screen (see winner).
/// </summary>
public class SkipPostBattleToScene : MonoBehaviour {
	public static SkipPostBattleToScene inst;

	public string toScene;

	void Awake () {
		inst = this;
	}
}
