/*
 * Copies the inspector colours into static fields so other code can read them without a reference.
 */
using UnityEngine;

public class locationInfo : MonoBehaviour
{
	public Color shadowColorLocal;
	public static Color shadowColor;
	public Color brightColorLocal;
	public static Color brightColor;
	public Color bgColor;
	void Awake(){
		// The most recently awakened instance sets the shared values.
		shadowColor = shadowColorLocal;
		brightColor = brightColorLocal;
	}
}
