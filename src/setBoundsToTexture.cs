/*
 * Reads the sprite's world bounds once on enable and passes the top-right and bottom-left corners
 * to manager.SetTopLowNoBull. The call is repeated every frame, not only once.
 */
using UnityEngine;

public class setBoundsToTexture : MonoBehaviour {
	Vector2 botLeft;
	Vector2 topRight;

	void OnEnable () 
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		botLeft = sr.bounds.min;
		topRight = sr.bounds.max;

		manager.SetTopLowNoBull(topRight, botLeft);
	}

	void Update()
	{
		manager.SetTopLowNoBull(topRight, botLeft);
	}
}
