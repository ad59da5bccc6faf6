using UnityEngine;
using UnityEngine.UI;

public class groupMoveHand : MonoBehaviour {

	public Sprite onSprite;
	public Sprite offSprite;
	SpriteRenderer sr;

	// Use this for initialization
	void Awake () {
		sr = GetComponent<SpriteRenderer>();
		sr.enabled = false;
	}
	
	void Start () {
		
	}
	
	void LateUpdate() {
		// Runs in LateUpdate so it reflects the mover state after all Updates in this frame.
		sr.enabled = groupMover.Active();
		if(FInput.GetMouseButton(0)){
			sr.sprite = onSprite;
		} else {
			sr.sprite = offSprite;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
