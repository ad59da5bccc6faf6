/*
 * Runs an endless storm. StormRoutine waits a random time from minFlashInterval to
 * maxFlashInterval, then runs FlashRoutine, which recolours the lightning and darkness meshes for
 * each flash and fades them back through MeshColorLerp. The lightning tint rests at black between
 * flashes.
 */
using UnityEngine;
using System.Collections;

public class thunderstorm : MonoBehaviour {

	public MeshRenderer lightning;
	public MeshRenderer darknessMesh;

	public float minFlashInterval = 1f;
	public float maxFlashInterval = 10f;

	public float flashStayTime = 0.1f;

	public int numFlashes = 2;

	Color lightningBaseCol;
	Color darknessBaseCol;

	Coroutine currentLightingRoutine;
	Coroutine currentDarknessRoutine;

	/// <summary>
	/// StormRoutine yields before doing anything, so the base colours below are cached before any
	/// flash reads them.
	/// </summary>
	void Start() {
		StartCoroutine (StormRoutine ());
		lightningBaseCol = lightning.material.GetColor ("_TintColor");
		lightning.material.SetColor ("_TintColor", Color.black);
		darknessBaseCol = darknessMesh.material.GetColor ("_Color");
	}

	void Update() {
		
	}

	/// <summary>
	/// Each frame moves toward col2 by deltaTime*speed plus up to ±variance*deltaTime of jitter,
	/// and stops once the colour equals col2.
	/// </summary>
	IEnumerator MeshColorLerp(MeshRenderer mr, string colorString, Color col1, Color col2, float speed, float variance) {
		mr.material.SetColor (colorString, col1);
		while (mr.material.GetColor (colorString) != col2) {
			yield return 1;
			mr.material.SetColor (colorString, Color.Lerp (mr.material.GetColor (colorString), col2, Time.deltaTime * speed + Random.Range (-variance * Time.deltaTime, variance * Time.deltaTime)));
		}
	}

	IEnumerator StormRoutine() {
		while (true) {
			yield return 1;
			yield return new WaitForSeconds (Random.Range (minFlashInterval, maxFlashInterval));
			yield return StartCoroutine(FlashRoutine ());
		}
	}

	/// <summary>
	/// With numFlashes 2, i runs 1 then 0. The first flash uses a lerp factor near 0.4, so the
	/// lightning is bluer and the darkness flash dimmer. The last uses a factor near 0, giving the
	/// base tint and near-white darkness, plus the camera rumble. Thunder is scheduled for both.
	/// </summary>
	public IEnumerator FlashRoutine() {
		int i = numFlashes;
		while (i > 0) {
			i--;
			if (i == 0 && camSnapper.inst != null) {
				camSnapper.inst.StartCoroutine (camSnapper.inst.rumble(0.5f, 0.5f));
			}
			if (i == 1 || i == 0) {
				this.Invoke ("PlayThunder", Random.Range(0,0.4f));
			}
			Color lCol = Color.Lerp (lightningBaseCol, Color.blue, 0.4f*i + Random.Range(-0.2f, 0.2f));
			Color dCol = Color.Lerp (Color.white, darknessBaseCol, 0.4f*i + Random.Range (-0.2f, 0.2f));
			StartCoroutine (MeshColorLerp (lightning, "_TintColor", lCol, Color.black, 3f, 5f));
			StartCoroutine (MeshColorLerp (darknessMesh, "_Color", dCol, darknessBaseCol, 3f, 4f));
			yield return 1;
			yield return new WaitForSeconds (flashStayTime);
		}
	}

	void PlayThunder() {
		int i = Random.Range (0, 4);
		soundPlayer.PlayFromResources ("sounds/thunder/thunder" + i.ToString (),1,1);
	}
}
