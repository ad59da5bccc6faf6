/*
 * Places a clickable bubble at the top-right corner of the screen on its first LateUpdate and
 * parents it to the main camera so it stays there. Click reports a left-click on its collider
 * while no menu or cutscene is open.
 */
using UnityEngine;

public class skitBubble : MonoBehaviour {

    bool b;
    public TextMesh tex;
    Color col;
    void Start(){
        col = tex.color;
    }
	void LateUpdate () {
        if (b){
            return;
        }
        // The z value is set two units past the camera's z.
        transform.position = tools.RoundVector(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)), Camera.main.transform.position.z + 2);
        transform.parent = Camera.main.transform;
        b = true;
        
        if (GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(FInput.mousePosition))){
            tex.color = new Color(0.3f, 0.4f, 1);
        }else{
            tex.color = col;
        }
    }
    public bool Click(){
        if (systemMenu.active || fgm.cutscene || TotemMenu.active || partyMenu.enabled){
            return false;
        }
        if (GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(FInput.mousePosition)) && FInput.GetMouseButtonDown(0)){
            return true;
        }
        return false;
    }
}
