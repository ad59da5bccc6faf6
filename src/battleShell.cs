/*
 * When a shell lands, Impact spawns an explosion effect and plays a near or far sound with camera
 * rumble, based on distance from the main camera. It then damages and knocks back units inside a
 * radius and detonates destructible cannons in the same circle. Finally it destroys totalObject,
 * or the shell itself if that is unset.
 */
using UnityEngine;

public class battleShell : particleBouncer {
	public GameObject totalObject;
	public bool smallSplode;
	public int overrideDamage = -1;
	public Vector2 overrideDamageSpot = Vector2.zero;
	
	public override void Impact() {
		GameObject g = null;
		if (smallSplode) {
			g = Instantiate(Resources.Load("32Splode")) as GameObject;
		}
		else {
			g = Instantiate(Resources.Load("massiveSplode")) as GameObject;
		}
		
		g.transform.position = tools.RoundVector(transform.position,.01f*transform.position.y);
		
		float dis = ((Vector2)Camera.main.transform.position - (Vector2)transform.position).magnitude;
			
		// Distance is measured in x and y only. Beyond 250 units the sound is softer and the
		// rumble weaker.
		if (dis > 250) {
			soundPlayer.PlayFromResources("sounds/golemSplodeFar",1f,1f);
			camScript.inst.StartRumble(3, 1f, 30);
		}
		else {
			soundPlayer.PlayFromResources("sounds/golemSplode",1f,1f);
			
			camScript.inst.StartRumble(8f, 1.5f, 30);
		}
		
		
		// Detaching the child particle systems keeps them alive after the shell is destroyed at
		// the end.
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
			p.Pause();
			p.transform.parent = null;
		}
		
		
		
		// dam is the radius of both overlap searches, not the damage dealt. Small explosions use
		// radius 28, gentler knockback and a shorter damage delay.
		float dam = 58f;
		float knockBackV = 6f;
		float knockUpV = 7f;
		float delay = .5f;
		if (smallSplode) {
			dam = 28f;
			knockBackV = 2f;
			knockUpV = 2f;
			delay = .1f;
		}
		
		
		// Any overrideDamage of 0 or more replaces 40; the default of -1 keeps 40.
		int damage = 40;
		if (overrideDamage >= 0) {
			damage = overrideDamage;
		}
		// A zero spot counts as unset and is replaced by the shell's position. The field is
		// overwritten, so the origin itself can never be used as a spot.
		if (overrideDamageSpot == Vector2.zero) {
			overrideDamageSpot = transform.position;
		}
		
		Collider2D[] nearbyHurts = Physics2D.OverlapCircleAll(overrideDamageSpot, dam, (int)abilityPrefabs.inst.justHitBoxMask);
		for (int i = 0 ; i < nearbyHurts.Length; i ++) {
			// Hitboxes sit under a unit, so the unit component is read from the collider's parent.
			unit u = nearbyHurts[i].transform.parent.GetComponent<unit>();
			if (u != null) {
				if (u.behavior != null && u.behavior.dodgeCannons) {
					// Units whose behaviour dodges cannons only get CannonHit, with no damage or
					// knockback.
					u.behavior.CannonHit();
				}
				else {
					u.DelayDamage(delay, damage, null, Vector2.zero, true);
					// The offset is not normalised, so knockback grows with distance. A unit 10
					// units away is pushed with speed 60.
					u.AddKnockBackVelocity((u.truePos - (Vector2)transform.position)*knockBackV);
					// Knock-up shrinks with distance. At 14 units it is 7*(64-14)=350.
					u.AddKnockUpVelocity(knockUpV*(64-((Vector2)transform.position - u.truePos).magnitude));
					GameObject blockade = Instantiate(Resources.Load("blockadeParticles")) as GameObject;
					blockade.transform.parent = u.drawer.drawBody;
					blockade.transform.localPosition = new Vector3(0,0,.1f);
					u.blockadeParticlesOnMe = blockade.GetComponent<ParticleSystem>();
				}
			}
		}
		
		Collider2D[] nearbyWalls = Physics2D.OverlapCircleAll(overrideDamageSpot, dam, (int)abilityPrefabs.inst.fullObstMask);
		for (int i = 0; i < nearbyWalls.Length; i ++ ) {
			if (nearbyWalls[i].transform.parent != null
			 && nearbyWalls[i].transform.parent.GetComponent<smallCannon>() != null
			 && nearbyWalls[i].transform.parent.GetComponent<smallCannon>().destructible == true) {
				 nearbyWalls[i].transform.parent.GetComponent<smallCannon>().Detonate();
			}
		}
		
		if (totalObject != null) {
			Destroy(totalObject);
		}
		else {
			Destroy(gameObject);
		}
	}
}
