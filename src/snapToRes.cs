/*
 * In the editor, snaps the local x and y to multiples of res whenever they change. For example,
 * with res 16, x = 23 becomes 16 and x = 25 becomes 32. In play mode it removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class snapToRes : MonoBehaviour {

	public int res = 16;
	Vector2 prevpos = new Vector2();
	void Start(){
		transform.localPosition = new Vector3(Mathf.RoundToInt(transform.localPosition.x/res)*res, Mathf.RoundToInt(transform.localPosition.y/res)*res, transform.localPosition.z);
	}

    void Update(){
        if (!Application.isPlaying && (Vector2)transform.localPosition != prevpos){
            transform.localPosition = new Vector3(Mathf.RoundToInt(transform.localPosition.x/res)*res, Mathf.RoundToInt(transform.localPosition.y/res)*res, transform.localPosition.z);
            prevpos = transform.localPosition;
        }
        if (Application.isPlaying){
            Destroy(this);
        }
    }
}
