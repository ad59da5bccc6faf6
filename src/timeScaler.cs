/*
 * Copies timeScale into the global Time.timeScale whenever this component is enabled.
 */
using UnityEngine;

public class timeScaler : MonoBehaviour {
	public float timeScale = 1f;
	void OnEnable() {
		Time.timeScale = timeScale;
	}
	void Update() {
		
	}
}
