using UnityEngine;

/// <summary>
/// Adds no behaviour of its own to unitBehavior.
/// </summary>
public class felina : unitBehavior {
	
}
