/*
 * On the first Update, this camera's orthographic size is set to camScript.inst's mid zoom, and
 * nothing happens after that.
 */
using UnityEngine;

public class setDialogueOrth : MonoBehaviour 
{
	bool b;
	void Update () 
	{
		if (!b)
		{
			GetComponent<Camera>().orthographicSize = camScript.inst.orthZoomMid;
			b = true;
		}
	}
}
