/*
 * Interactable chest that gives its award item to the using unit and then removes itself.
 */
using UnityEngine;

public class chest : interactable {

	public string award;

	public GameObject chestDie;

	bool forward = true;

	public override void PlanUse (unit u) {
		if (player.inst.selected != null) {
			// Queues the interaction only when the selected unit is within range of the chest.
			if ((player.inst.selected.truePos - (Vector2)transform.position).magnitude <= range) {
				player.inst.selected.AddInteract(this, Vector2.zero);
			}
		}
	}
	
	public override void Use (unit u, Vector2 d) {
		if (interactedThisTurn) {
			u.FinishActAbility(false);
			return;
		}

		itemStuff.AwardItemInBattle(award, u);
		chestDie.SetActive(true);
		// Detached so the opening effect survives the Destroy of the chest below.
		chestDie.transform.parent = null;
		u.FinishActAbility(false);
		Destroy(this.gameObject);
	} 

}
