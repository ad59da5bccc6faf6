/*
 * Sets up a guard stance that turns the next hit from an attacker back on that attacker.
 * StartAbility starts a 15-unit timer and shows the aura. ActUpdate counts the timer down and ends
 * the act when it runs out. A hit that lands before then goes through OnDamage: it clears acting,
 * knocks the attacker away, raises its cooldowns, spawns parry effects and returns deflected. The
 * reticle and aura are made lazily in Reset, and the other methods rely on them.
 */
using UnityEngine;

public class disarm : ability
{
	
	private float timer = 7;
	private float fullTimer = 15;
	private float sweetTimer = 0;
	private float sweetFullTimer = 1;
	private float knockBackVelocity = 50;
	private float knockUpVelocity = 20;
	
	private SpriteRenderer sr;
	private bool alreadyFired = false;
	private SpriteRenderer aura;
	private bool acting = false;
	
	public disarm()
	{
		name = "Disarm";
		description = "Unit deflects next\nattack, disarming\nthe attacker.";
	}

	public override void SetStats(man m)
	{
		totalCooldown = 2;
		guard = true;

		canUseAuto = false;
		canUseAdjusted = false;
		
		other_formulae = new string[1]{"Move during cast if %SPD >= 5"};
		// Units with speed below 5 may not move after casting, as the other_formulae text says.
		noMoveAfterCast = m.speed < 5;
	}

	public override void Reset()
	{
		ignoreForContinue = true;
		acting = false;
		alreadyFired = false;
		if(sr == null)
		{
			sr = GameObject.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
			sr.transform.position = parent.transform.position + new Vector3(0,8f,0);
		}
		
		if(parent.drawer.drawBody != null)
		{
			sr.transform.parent = parent.drawer.drawBody;
		}
		else
		{
			sr.transform.parent = parent.transform;
		}
		if(aura == null)
		{
			aura = GameObject.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
			if(parent.drawer.drawBody != null)
			{
				aura.transform.parent = parent.drawer.drawBody;
			}
			else
			{
				aura.transform.parent = parent.transform;
			}
			aura.transform.localPosition = new Vector3(0,6f,0);
		}
		sr.GetComponent<Renderer>().enabled = false;
		aura.GetComponent<Renderer>().enabled = false;
		code = 20;
		name = "Disarm";
		description = "Unit deflects next\nattack, disarming\nthe attacker.";
	}
	
	public override void CancelAim()
	{
		sr.GetComponent<Renderer>().enabled = false;
	}

	public override void AIEvaluateChild(int queuePoint)
	{
		parent.aimingPower = this;
		FinishAiming();
	}

	/// <summary>
	/// A team 0 unit finishes aiming in its first aim update. For any other team the reticle is
	/// shown and aiming is left for other code to finish.
	/// </summary>
	public override void AimUpdate()
	{
		sr.GetComponent<Renderer>().enabled = true;
		if(parent.team == 0)
		{	
			FinishAiming();
			sr.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public override void StartAbility()
	{
		acting = true;
		timer = fullTimer;
		sweetTimer = sweetFullTimer;
		aura.GetComponent<Renderer>().enabled = true;
	}

	public override void ActUpdate()
	{
		timer -= unit.fdt();
		sweetTimer -= unit.fdt();
		
		// The timer only goes below 0 after it has passed through zero, so the act ends one frame
		// after the value reaches 0. It is then clamped to 0 before the act finishes.
		if(timer < 0)
		{
			timer = 0;
			acting = false;
			aura.GetComponent<Renderer>().enabled = false;
			parent.FinishActAbility(false);
		}
	}
	
	public override void Stop()
	{
		timer = 0;
		aura.GetComponent<Renderer>().enabled = false;
	}
	
	public override unit.DamageReturn OnDamage(int dmg, unit attacker)
	{
		if(acting)
		{
			// A hit with no attacker cannot be deflected. It damages the unit, and the stance
			// stays up for a later hit.
			if(attacker == null)
			{
				return unit.DamageReturn.damaged;
			}
			acting = false;
			aura.GetComponent<Renderer>().enabled = false;
			soundPlayer.PlaySound(32);
			soundPlayer.PlaySound(3);
			soundPlayer.PlaySound(38);
			// Knock-back runs along the line from this unit to the attacker, pushing the attacker
			// away at 50, and lifts it by 20.
			manager.Pause(0.2f);
			attacker.SetKnockBackVelocity((attacker.truePos - parent.truePos).normalized * knockBackVelocity);
			attacker.SetKnockUpVelocity(knockUpVelocity);
			// The power the attacker is using gets 1 more turn of cooldown and each of its other
			// powers gets 2, so every slot is penalised.
			for(int i = 0; i < attacker.powers.Length; i++)
			{
				if(attacker.usingPower == attacker.powers[i])
				{
					attacker.cooldowns[i] += 1;
					continue;
				}
				else
				{
					attacker.cooldowns[i] += 2;
				}
			}
			Vector2 direction = (attacker.truePos - parent.truePos).normalized;
			int num = 10;
			// Places ten effects 2 units apart along the deflect direction, from offset -10 to +8
			// around the attacker. Their start frames, (10 - j) / 2, run from 5 down to 0. The
			// effects lifted 7 up at z -50.
			for(int j = 0; j < num; j++)
			{
				GameObject newObj = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.parryEx);
				newObj.transform.position = tools.RoundVector(attacker.truePos + new Vector2(0,7f) + direction * 2 * (j-5f),-50);
				newObj.transform.localScale = new Vector3(2,2,2);
				newObj.GetComponent<anim2D>().currentFrame = (num - j) / (num / 5);
			}
			GameObject parryHit = (GameObject)GameObject.Instantiate(abilityPrefabs.inst.parryHit);
			parryHit.transform.position = tools.RoundVector((attacker.truePos + parent.truePos) / 2f + new Vector2(0,7f), -50);
			return unit.DamageReturn.deflected;
		}
		return unit.DamageReturn.damaged;
	}
}
