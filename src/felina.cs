using UnityEngine;

/// <summary>
/// Adds no behaviour of its own to mobBehaviour.
/// </summary>
public class felina : mobBehaviour {
	
}
