/*
 * Holds an array of team colors set in the inspector.
 */
using UnityEngine;

public class importantStuff : MonoBehaviour {

	public Color[] teamColors;

}
