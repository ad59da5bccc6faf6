using UnityEngine;

/// <summary>
/// The base hooks do nothing and the damage hooks pass the value through unchanged, so a condition
/// overrides only what it modifies.
/// </summary>
public class statusCondition
{
	public bool preventAI;

	public unit self;

	public virtual void Start()
	{
	}

	public virtual void StartPlanningPhase()
	{
	}

	public virtual void StartActingPhase()
	{
	}

	public virtual void DoActUpdate()
	{
	}

	public virtual void DoPlanUpdate()
	{
	}

	public virtual int DealingDamage(int dmg, unit owner, unit defender)
	{
		return dmg;
	}

	public virtual int ReceivingDamage(int dmg, unit owner, unit attacker)
	{
		return dmg;
	}
}
