/*
 * Drifts a camera toward the mouse: truePos decays toward zero faster the further out it is, and
 * moves toward the mouse once the mouse is beyond 30 percent of the distance to the top screen
 * edge; LateUpdate applies it through tools.RoundVector.
 */
using UnityEngine;

public class map_elasticPan : MonoBehaviour
{

	public Vector2 truePos;

	public float percent = 0.75f;

	public float resistancePercent = 2;
	
	// Update is called once per frame
	void Update ()
	{
		truePos = truePos - truePos.magnitude * truePos * Time.deltaTime*1;
		Vector2 height = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0, Screen.height))-transform.position;
		Vector2 mouse = Camera.main.ScreenToWorldPoint(FInput.mousePosition) - transform.position;
		float mouseMagnitude = mouse.magnitude;
		
		// Mouse readings beyond twice that distance, or NaN, are treated as exactly that distance.
		if (mouse.magnitude > height.y*2 || float.IsNaN(mouse.x) || float.IsNaN(mouse.y))
		{
			mouseMagnitude = height.y;
		}

		if (mouseMagnitude > height.y * 0.3f)
		{
			truePos = Vector2.MoveTowards(truePos, mouse, 5 * Time.deltaTime*(mouseMagnitude - height.y * 0.3f));
		}
	}

	void LateUpdate()
	{
		transform.localPosition = tools.RoundVector(truePos,-200);
	}
}
