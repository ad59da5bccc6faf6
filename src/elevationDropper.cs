/*
 * Drops units that are above this object's elevation and whose position falls inside its collider.
 * In state 0 it checks the unit's drag point, and in state 1 it checks truePos. A dropped unit
 * moves down by the summed heights of the levels it falls through. It then gets a downward
 * knock-up velocity, its elevation is set to this level, and its position is rounded.
 */
using UnityEngine;

public class elevationDropper : updateMe {
	public int elevation;
	float upV = -25f;
	float backV = 25f;

	void LateUpdate()
	{
		// LateUpdate drives the check only in state 0.
		if(manager.GetCurrentState() == 0)
			DoFixedUpdate();
	}

	public override void DoFixedUpdate () {
		for(int a = 0; a < manager.numUnits;a++)
		{
			unit wat = manager.allUnits[a];
			if(wat.elevation > elevation)
			{
				bool t = false;
				if(manager.GetCurrentState() == 1)
				{
					if(GetComponent<Collider2D>().OverlapPoint(wat.truePos))
						t = true;
				}
				else if(manager.GetCurrentState() == 0 && GetComponent<Collider2D>().OverlapPoint(wat.GetCurrentDragPoint())){
						t = true;
				}
				if(t)
				{
					float heights = 0;
					// For example, with elevation 0, a unit at elevation 2 and heights {8, 12},
					// the sum is 20.
					for(int c = elevation; c < wat.elevation;c ++)
						heights += elevationManager.inst.heights[c];
					if(manager.GetCurrentState() == 0)
					{
						wat.SetPointToQueue();
						wat.dragDisplace += new Vector2(0,heights);
					}
					soundPlayer.PlaySound(19);
					wat.elevation = elevation;
					if(manager.GetCurrentState() == 1)
					{
						// The knockback is the displacement over the last step divided by
						// unit.fdt().
						wat.SetKnockBackVelocity((wat.truePos - wat.prevPos)/unit.fdt());
					}
					wat.truePos += new Vector2(0,-heights);
					// truePos drops by heights, and SetDrawBodyY gets 7 plus the same amount.
					wat.SetDrawBodyY(7f + heights);
					wat.SetKnockUpVelocity(upV);
					
					// z comes out as y * 0.01 minus the elevation.
					wat.transform.position = tools.RoundVector(wat.truePos,wat.truePos.y * 0.01f  - wat.elevation );
				}
			}	
		}
	}
}
