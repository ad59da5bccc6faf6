using UnityEngine;

/// <summary>
/// Named numbers for objects that refer to shared tables: ability codes index
/// abilityPrefabs.arts (the button art), sound numbers index soundPlayer.sounds.
/// </summary>
public class allObjects {
	// Ability art codes. A thrown flask shares the arc-throw art of ember and bflare; a
	// self-cast guard that needs no aiming shares evade's.
	public const int SMOKESCREEN = 13;
	public const int SNEAK = 19;

	// Sounds. The flask toss, as cure and ember play it when the vial leaves the hand.
	public const int VIAL = 19;
}
