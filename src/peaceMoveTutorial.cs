/*
 * Runs the movement tutorial on this camera. It waits for any cutscene to end, moves the camera
 * aside, sizes it and gives a spawned mouse this camera. It then shows a tooltip, waits until the
 * avatar stands in trigger1 and shows an interaction tooltip. Finally it idles until the next
 * cutscene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class peaceMoveTutorial : MonoBehaviour
{
    public Collider2D trigger1;
    void Start()
    {
        StartCoroutine(Tutorial());
    }

    IEnumerator Tutorial()
    {

        // A frame and a short delay pass before fgm.cutscene is checked, so a cutscene started on
        // load is seen.
        yield return 1;
        yield return new WaitForSeconds(.1f);

        while (fgm.cutscene) { yield return 1; }

        Camera cam = GetComponent<Camera>();
        transform.position = new Vector3(2000, 0, -400);
        cam.orthographicSize = fitWithScreen.GetOrth(uiCam.desired, true);


        Debug.Log(uiCam.desired + " " + cam.orthographicSize);

        GameObject mouse = Instantiate(Resources.Load("newMouse")) as GameObject;

        mouse.GetComponent<replacementMouse>().overrideCamera = GetComponent<Camera>();

        yield return 1;

        while (fgm.cutscene) { yield return 1; }
        yield return new WaitForSeconds(.15f);

        yield return 1;
        yield return 1;


        

        Tooltip.Set("Peaceful Areas", "This is a peaceful area. \nMove around by clicking the ground or using the arrow keys.",true);

        // The check is made each frame against the avatar's unrounded position.
        while (!trigger1.OverlapPoint(peacefulAvatar.inst.TruePos())) { yield return 1; }

        Tooltip.Set("Peaceful Areas", "Interact with characters by walking close to them and clicking the interaction button.\nYou can also use the space bar!", true);



        while (!fgm.cutscene) { yield return 1; }
    }
}
