/*
 * Applies the three public colors to their sprite renderers on Start, in edit mode as well as in
 * play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class rug01 : MonoBehaviour
{
	public Color baseColor;
	public Color checkColor;
	public Color frameColor;
	
	public SpriteRenderer baseSr;
	public SpriteRenderer checkSr;
	public SpriteRenderer frameSr;
	
	void Start() 
	{
		baseSr.color = baseColor;
		checkSr.color = checkColor;
		frameSr.color = frameColor;
	}
}
