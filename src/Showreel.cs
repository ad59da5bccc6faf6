using UnityEngine;

/// <summary>
/// Marks the showreel scene; while inst is set, systemMenu keeps the cursor hidden.
/// </summary>
public class Showreel : MonoBehaviour {
	public static Showreel inst;

	void Awake () {
		inst = this;
	}
}
