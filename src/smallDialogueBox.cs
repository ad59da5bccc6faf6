/*
 * Keeps a text box readable and aligned to whole units. Each LateUpdate it fades the speaking
 * sound with distance from the camera and resizes a dark backing box around the text. It fades the
 * text and box in while text is shown and out otherwise. It snaps its position to whole units plus
 * the camera's own fractional offset.
 */
using UnityEngine;

public class smallDialogueBox : MonoBehaviour {
    public SpriteRenderer darkBox;
	public readOut textReader;
	public bool reading;
    private AudioSource speakSound;
    private float startingV;

    void Awake(){
        speakSound = textReader.GetComponent<AudioSource>();
        if (speakSound != null){
            startingV = speakSound.volume;
        }
    }

    private float nameAlpha = 0;
    private Vector2 prevExtents = Vector2.zero;

    void LateUpdate(){
        float dist = Vector2.Distance(transform.position, Camera.main.transform.position);
        dist -= Camera.main.orthographicSize;
        // v is how far the box lies beyond one orthographic size from the camera, measured in
        // orthographic sizes and clamped at 0. For example, size 100 at distance 150 gives v =
        // 0.5, so the volume eases toward half of startingV.
        float v = dist/Camera.main.orthographicSize;
        if (v < 0){
            v = 0;
        }
        if (speakSound != null){
            speakSound.volume = Mathf.Lerp(speakSound.volume, startingV - (v * startingV), Time.deltaTime * 6);
        }
        // When the text's bounds change, the box collapses for that frame and is sized on a later
        // frame to the extents plus a (4, 2) padding.
        if (prevExtents != (Vector2)textReader.GetComponent<Renderer>().bounds.extents){
            prevExtents = textReader.GetComponent<Renderer>().bounds.extents;
            UpdateDarkBox(Vector2.zero, Vector2.zero);
        }else if (reading && textReader.text.Length > 1){
            UpdateDarkBox(Vector2.zero, (Vector2)textReader.GetComponent<Renderer>().bounds.extents + new Vector2(4, 2));
        }else{
            UpdateDarkBox(Vector2.zero, Vector2.zero);
        }
		reading = (textReader.text.Length > 1);
		if (reading){
			nameAlpha += Time.deltaTime * 6;
			if (nameAlpha > 1){
				nameAlpha = 1;
			}
		}else{
			nameAlpha -= Time.deltaTime * 6;
			if (nameAlpha < 0){
				nameAlpha = 0;
			}
		}
		textReader.GetComponent<TextMesh>().color = new Color(1, 1, 1, nameAlpha);
		// The box reaches at most 0.55 alpha and follows the text's fade.
		darkBox.color = new Color(0, 0, 0, nameAlpha * 0.55f);
        Vector3 pos = transform.position;
        Vector3 sync = tools.RoundVector(transform.position, transform.position.z);
        Vector3 camOffset = Camera.main.transform.position - tools.RoundVector(Camera.main.transform.position, Camera.main.transform.position.z);
        transform.position = sync + camOffset;
    }

    public void Say(string s){
        textReader.SetText(s, 1, false);
    }
    public void Clear(){
       textReader.SetInstantText(string.Empty);
    }

    public void UpdateDarkBox(Vector2 topLeft, Vector2 scale){
        topLeft = tools.RoundVector(topLeft, 0);
        scale = tools.RoundVector(scale, 0);
        darkBox.transform.localPosition = tools.RoundVector(topLeft + new Vector2(scale.x,-scale.y), 0);
        darkBox.transform.localScale = scale;
    }
}
