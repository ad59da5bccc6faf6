/*
 * When under 5 remains on the turn timer and the aggro target is within 64 units, the unit paths
 * away from it and returns true.
 */
using UnityEngine;
public class ReactiveEvasiveAI : reactiveAI
{
	public override bool ActUpdate()
	{
		SpotUpdate();
		float s = self.moveSpeed;
		unit target = self.aggroTarget;
		self.moving = false;
		if(manager.inst.GetTurnTimer() < 5 && !self.moving && target != null  && Vector2.Distance(target.transform.position,transform.position) < 64)
		{
			
			self.moving = true;
			// dir is not normalized, so the flee distance grows with separation. A target 10 units
			// away gives a point 640 units away.
			Vector2 dir = transform.position - target.transform.position;
			StartCoroutine(self.PathfindBlipsTo(self.truePos + dir*64,true,false,null,true));
			return(true);
			
		}
		return(false);


	}
}
