/*
 * Wraps a battleEquipable as an ability and forwards aiming, acting and cancelling to it.
 * AimUpdate copies the item's movement and follow-up flags onto the ability every frame.
 * StartAbility records an analytics event, marks destroy-on-use consumables as used, and then
 * calls Use.
 */
using UnityEngine;

//Use items.
public class useItem : ability
{
	public battleEquipable toUse;
	public Vector2 inputVector;
	
	public useItem()
	{
		isHeal = true;
	}
	
	public override void CancelAim()
	{
		if (this.reticle != null)
		{
			UnityEngine.Object.Destroy(this.reticle);
		}
		toUse.CancelAim();
	}
	
	public override void Reset()
	{
		name = "UseItem";
		canUseAuto = false;
		canUseAdjusted = false;
		isHeal = true;
		description = "Unit uses an interactable object.";
	}
	
	public override void StartAbility()
	{
		Analytics.currentRecording.otherEvents.Add("Item Used: " + toUse.name + " by " + this.parent.repMan.firstName + ", Turn #" + manager.turnNumber);
		if (toUse.moveAfterUse)
		{
			this.noMoveAfterCast = false;
		}
		Debug.Log("HEY");
		if (toUse is battleConsumable)
		{
			// Only consumables flagged destroyOnUse are marked used, and this happens before Use
			// runs.
			if (((battleConsumable)toUse).destroyOnUse) ((battleConsumable)toUse).used = true;
		}
		toUse.Use();
	}
	
	public override void AimUpdate()
	{
		overrideSpriteFilePath = "items/" + toUse.name.ToLower();
		expendsMove = toUse.expendsMove;
		canUseAbilityAfterward = toUse.canUseAbilityAfterward;
		noMoveAfterCast = toUse.noMoveAfterCast;
		noMoveDuringCast = toUse.noMoveDuringCast;
		// moveAfterUse takes precedence over the copied noMoveAfterCast.
		if (toUse.moveAfterUse)
		{
			this.noMoveAfterCast = false;
		}
		toUse.AimUpdate(this);
	}
	
	public override void ActUpdate()
	{
		toUse.ActUpdate();
	}
}
