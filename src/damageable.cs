/*
 * Base component whose virtual Hit and CannonHit hooks do nothing unless overridden.
 */
using UnityEngine;

public class damageable : MonoBehaviour {
	public virtual void Hit(int dmg) {

	}
	public virtual void CannonHit(smallCannon sc = null) {

	}
}
