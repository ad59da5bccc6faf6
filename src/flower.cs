/*
 * Tints a flower and its bud, then each LateUpdate in play mode places it at its start position
 * plus windMover.movePos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class flower : MonoBehaviour {
	
	public SpriteRenderer bud;
	private Vector2 home;

	public Color col1 = Color.white;
	public Color col2 = Color.cyan;

	// Use this for initialization
	void Start () {

		home = transform.position;

		bud.color = col2;
		GetComponent<SpriteRenderer>().color = col1;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}

	void LateUpdate(){
		// ExecuteInEditMode also runs this in the editor, where the position is left alone.
		if(!Application.isPlaying)
			return;

		Vector2 tempPos = home+windMover.movePos;
		transform.position = tempPos;
	}
}
