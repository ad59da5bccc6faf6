/*
 * Runs a turn-based hazard zone off manager.GetCurrentState(), where state 0 is planning and
 * resets the hit list and timers. In each action phase, units inside radius set mob.mobActing
 * during the first 5.1 seconds. They are also damaged, or burned when fire is set, at most once
 * per turn. After its turns run out the zone fades and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class damageCircle : updateMe {
	private List<unit> hitThisTurn = new List<unit>();
	public float radius = 32f;
	public int damage = 1;
	private float t;
	private float turnT = 5.1f;
	public override void DoFixedUpdate() {
		if(manager.GetCurrentState() == 0) {
			hitThisTurn.Clear();
        }
		if(aud != null) {
			aud.volume = a * 0.65f;
        }
		tools.SetAlpha(brightGradient, a * 0.35f);
		// Once disabled, alpha falls at 4 per second and particle systems stop. The object is
		// destroyed only on a frame when none of them still holds particles.
		if(disabled) {
			a = tools.MoveFloatTowards(a, 0f, Time.deltaTime * 4f);
			bool b = false;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				if(ps.particleCount > 0) {
					b = true;
                }
				ps.Stop();
            }
			if(!b) {
				Destroy(gameObject);
			}
			return;
        } else {
			a = tools.MoveFloatTowards(a, 1f, Time.deltaTime * 4f);
        }
		if(manager.GetCurrentState() == 0) {
			if(turnsLeft <= 0) {
				disabled = true;
            }
			t = 0f;
			turnT = 5.1f;
			planning = true;
			return;
        } else if(planning) {
			planning = false;
			// turnsLeft starts at 1, so by default the zone acts for one action phase and disables
			// at the next planning phase.
			turnsLeft--;
        }
		turnT -= unit.fdt();
		if(turnT > 0) {
			Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
			for(int i = 0; i < cols.Length; i++) {
				unit u = cols[i].transform.parent.GetComponent<unit>();
				if(u != null) {
					mob.mobActing = true;
                }
            }
        }
		t -= unit.fdt();
		// t is reset to 0 during planning, so the first tick of a phase fires on its first update,
		// then every 2 seconds of unit.fdt.
		if(t < 0) {
			t += 2f;
			Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, abilityPrefabs.inst.justHitBoxMask);
			bool b = false;
			for(int i = 0; i < cols.Length; i++) {
				unit u = cols[i].transform.parent.GetComponent<unit>();
				if(u != null && hitThisTurn.Contains(u)) {
					continue;
				}
				hitThisTurn.Add(u);
				if(u != null) {
					if(!fire || !u.FireResist()) {
						if(fire) {
							u.AttemptBurn();
                        } else {
							u.Damage(damage, parent, default, false);
						}
						if(!b) {
							b = true;
							soundPlayer.PlaySound(1);
						}
                    }
				}
			}
			
		}
	}
	private bool planning;
	private bool disabled;
	public unit parent;
	public SpriteRenderer brightGradient;
	public bool hitOncePerUnit;
	public AudioSource aud;
	private float a;
	private int turnsLeft = 1;
	public bool fire;
}
