using UnityEngine;

/// <summary>
/// Shared flag raised by anything a mob or ability is still doing during the execution phase.
/// manager.CountActive counts it as one active unit and clears it, so it must be set again every
/// step for as long as the action lasts.
/// </summary>
public class mob {
	public static bool mobActing = false;
}
