/*
 * An interactable that toggles two objects. Each use swaps which of toEnable and toDisable is
 * active, plays an optional clip and rumbles the camera. After one use, a single-use instance
 * rejects further uses and turns itself off.
 */
using UnityEngine;

public class enablerDisabler : interactable {
	public GameObject toEnable;
	public GameObject toDisable;
	public bool canBeReused;
	public AudioClip toPlay;
	public camRumbler toRumble;
	bool forward = true;
	
	public unit justUsed;

	public override void PlanUse (unit u)
	{
		// The unit argument is ignored. Only the selected player unit is queued, and only if it is
		// within range.
		if (player.inst.selected != null)
			if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range)
				player.inst.selected.AddInteract(this,Vector2.zero);
	}

	public override void Use (unit u, Vector2 d)
	{
		// A second use in the same turn is rejected. A single-use instance is also rejected once
		// forward is false. Both paths still end the unit's act with FinishActAbility(false).
		if(interactedThisTurn || (!canBeReused && !forward))
		{
			u.FinishActAbility(false);
			return;
		}
		justUsed = u;
		interactedThisTurn = true;
		// forward flips on each use, so uses alternate between applying the swap and undoing it.
		if(forward)
		{
			forward = false;
			if(toDisable!=null)
			{
				toDisable.SetActive(false);
			}
			if(toEnable!=null)
			{
				toEnable.SetActive(true);
			}
		}
		else
		{
			forward = true;
			if(toDisable!=null)
			{
				toDisable.SetActive(true);
			}
			if(toEnable!=null)
			{
				toEnable.SetActive(false);
			}
		}
		if(toPlay!=null)
			soundPlayer.PlayClip(toPlay);
		
		if(toRumble!=null)
			toRumble.Rumble();
		
		u.FinishActAbility(false);
		if(!canBeReused)
			gameObject.SetActive(false);
	}
}
