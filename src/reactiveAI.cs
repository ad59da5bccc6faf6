using UnityEngine;
public class reactiveAI : baseAI
{
	protected float activeSpotTimer = 0;
	protected bool SpotUpdate()
	{
		if(passive)
		{
			return(false);
		}
		// The seed depends on the unit and the turn, so replays of a turn draw the same spotting
		// delays.
		UnityEngine.Random.InitState(self.battleID+manager.turnNumber);
		if(activeSpotDist > 0 && self.aggroTarget == null)
		{
			activeSpotTimer-=unit.fdt();
			if(activeSpotTimer <= 0)
			{
				// Spotting checks are spread out to every 0.45 to 0.75 seconds of game time.
				activeSpotTimer = Random.Range(0.45f,0.75f);
				CheckActiveSpotting();
			}
		}
		return(false);
	}
	protected void CheckActiveSpotting()
	{
		if(self.Stunned() || self.IsPassive())
		{
			return;
		}
		if(self.PlayerIsCommander())
		{
			return;
		}
		unit u = aiTools.FindAggroTarget(self,activeSpotDist,aiTools.priority.closest,true);
		if(u != null)
		{
			self.aggroTarget = u;
		}
	}
}
