/*
 * Keeps a vision circle on its unit. The circle is sized to the unit's vision range and shown only
 * for units on the local player's team.
 */
using UnityEngine;

public class lighting_friendlyVision : MonoBehaviour {
	public unit parent;
	void Start(){
		transform.parent = parent.transform;
	}
	void LateUpdate(){
		// Subtracting the parent's z and adding 150 aims the circle at a fixed depth, whatever the
		// unit's own depth is.
		transform.localPosition = new Vector3(0f,0f,-parent.transform.position.z + 150f);
		GetComponent<MeshRenderer>().enabled = parent.team == player.inst.team;
		transform.localScale = new Vector3(parent.GetVisionRange(),parent.GetVisionRange(),1f);
	}
}
