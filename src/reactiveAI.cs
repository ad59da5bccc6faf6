using UnityEngine;
public class reactiveAI : baseAI
{
	protected float activeSpotTimer = 0;
	private System.Random spotRandom;
	private int spotSeed;
	private float spotTurnTime;
	protected bool SpotUpdate()
	{
		if(passive)
		{
			return(false);
		}
		// The seed depends on the unit and the turn, and the generator restarts when the turn timer
		// does, so replays of a turn draw the same spotting delays.
		int seed = self.battleID+manager.turnNumber;
		float turnTime = manager.inst.GetTurnTimer();
		if(spotRandom == null || spotSeed != seed || turnTime < spotTurnTime)
		{
			spotSeed = seed;
			spotRandom = new System.Random(seed);
		}
		spotTurnTime = turnTime;
		if(activeSpotDist > 0 && self.aggroTarget == null)
		{
			activeSpotTimer-=unit.fdt();
			if(activeSpotTimer <= 0)
			{
				// Spotting checks are spread out to every 0.45 to 0.75 seconds of game time.
				activeSpotTimer = 0.45f + (float)spotRandom.NextDouble()*0.3f;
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
