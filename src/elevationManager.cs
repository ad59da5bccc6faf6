/*
 * Static holder for the height of each elevation level; elevationDropper sums these heights.
 */
using UnityEngine;

public class elevationManager : MonoBehaviour {
	
	public int[] heights;
	public static elevationManager inst;
	
	void Awake()
	{
		inst = this;
	}
}
