/*
 * Awake keeps this object only if it is already inst or excuseUISpawn is set, and deactivates it
 * otherwise. The kept one clears the flag and creates a tutorial box as its child. Hide and Show
 * move the whole UI far offscreen and back.
 */
using UnityEngine;

public class totalUI : MonoBehaviour {

    public static bool excuseUISpawn = false;
    public static tutorialBox tutBox;
    public static totalUI inst = null;

    void Awake() {
        transform.position = Vector3.zero;
        if (inst != this && !excuseUISpawn) {
            Debug.Log(excuseUISpawn);
            gameObject.SetActive(false);
        }
        else {
            excuseUISpawn = false;
            tutBox = (Instantiate(Resources.Load("TutorialBox")) as GameObject).GetComponent<tutorialBox>();
            tutBox.isAttachedToTotalUI = true;
            tutBox.transform.parent = transform;
        }
    }

    public void Hide() {
        transform.position = new Vector3(-10000,-10000,-10000);
    }
    public void Show() {
        transform.position = Vector3.zero;
    }

}
