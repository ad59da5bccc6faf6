/*
 * Every LateUpdate, the transform is rewritten from truePos, which is read once in Start.
 */
using UnityEngine;

public class setPiece : MonoBehaviour 
{
	Vector2 truePos;
	void Start () 
	{
		truePos = 16 * new Vector2( transform.position.x / 16, transform.position.y / 16);
	}
	void LateUpdate () 
	{
		// The drawn y is rounded and raised by 14, and z is truePos.y times 0.01, so a piece at
		// y=200 sits at z=2 and pieces lower on screen get a smaller z.
		transform.position = new Vector3( Mathf.RoundToInt( truePos.x ), Mathf.RoundToInt( truePos.y + 14), truePos.y * 0.01f );
	}
}
