/*
 * Explodes a shell on impact: spawns the uhrSplode resource at the shell, then plays a near or far
 * sound and shakes the camera according to distance from the avatar. It then detaches its particle
 * systems and destroys itself, logging any exception.
 */
using UnityEngine;

public class uhrShell : particleBouncer {
	bool hit;
	public override void Impact() {
		try {
			// The hit flag makes repeat Impact calls return at once, so each shell explodes one
			// time.
			if (hit) {
				return;
			}
			hit = true;
			Debug.Log("impact");
			GameObject prefab = Instantiate(Resources.Load("uhrSplode")) as GameObject;
			prefab.transform.position = tools.RoundVector((Vector2)transform.position, 0.01f * transform.position.y);
			float dist = (peacefulAvatar.inst.TruePos() - (Vector2)transform.position).magnitude;
			// Beyond 250 units the far sound and a weaker shake are used; camSnapper is used only
			// when no camShaker instance exists.
			if (dist > 250) {
				soundPlayer.PlayFromResources("sounds/golemSplodeFar", 1, 1);
				if (camShaker.inst != null) {
					camShaker.inst.StartRumble(1f, 0.2f, 30);
				} else if (camSnapper.inst != null) {
					camSnapper.inst.doRumble(2f, 0.25f);
				}
			} else {
					soundPlayer.PlayFromResources("sounds/golemSplode", 1, 1);
					if (camShaker.inst != null) {
					camShaker.inst.StartRumble(3f, 0.2f, 30);
				} else if (camSnapper.inst != null) {
					camSnapper.inst.doRumble(4f, 0.25f);
				}
			}
			// Child particle systems are stopped and unparented, so destroying the shell does not
			// destroy them.
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) {
				p.Stop();
				p.transform.parent = null;
			}
			Destroy(gameObject);
		} catch (System.Exception e) {
			Debug.LogError(e);
		}
	}
}
