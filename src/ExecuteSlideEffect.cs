/*
 * Shows a one-second fading snapshot of the scene. Set renders the main camera once into ren,
 * resets this image's position and makes the image fully opaque. Update then fades it out and
 * clears the main camera's target texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExecuteSlideEffect : MonoBehaviour {
	RawImage im;
	public RenderTexture ren;
	int prevPhase;
	public static ExecuteSlideEffect inst;
	float a;

	void Awake() {
		inst = this;
		im = GetComponent<RawImage>();
		// The value is stored so that the first Update can compare it with the new state.
		prevPhase = manager.GetCurrentState(); ;
		a = 0f;
		im.color = new Color(1, 1, 1, a);
	}

	public void Set() {
		// The target texture is set only for this one Render call and cleared right after, so the
		// camera goes back to drawing to the screen.
		Camera.main.targetTexture = ren;
		Camera.main.Render();
		Camera.main.targetTexture = null;
		transform.localPosition = Vector3.zero;
		a = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		// a falls by 1 per second, so the snapshot takes one second to fade out completely.
		a-= Time.deltaTime*1;
		if(a < 0)
			a = 0;
		
		// On the frame the state changes from 0 to 1, the camera's target texture is left
		// untouched. On every other frame it is cleared.
		if(manager.GetCurrentState() == 1 && prevPhase == 0)
		{
		}
		else
		{
			Camera.main.targetTexture = null;
		}
		
		prevPhase = manager.GetCurrentState();
		// At a = 1 the tint is opaque white, and at a = 0 it is fully transparent. For example, at
		// a = 0.5 the alpha is 0.5.
		im.color = Color.Lerp(Color.white,new Color(0,0,0,0),1f-a);
	}
}
