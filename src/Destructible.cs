/*
 * Damageable object that shakes the camera and plays a sound on each hit, then at zero health
 * detaches and activates its setActiveOnDie objects before destroying itself.
 */
using System;
using UnityEngine;

public class Destructible : damageable
{
	public override void Hit(int dmg)
	{
		this.health -= dmg;
		// Rumble strength grows linearly with rumbleScale and its duration with the square root.
		camScript.inst.StartRumble(2f * this.rumbleScale, 0.2f * Mathf.Sqrt(this.rumbleScale), 30f);
		soundPlayer.PlaySound(1);
		if (this.health <= 0)
		{
			this.Die();
		}
	}

	public void Die()
	{
		foreach (GameObject gameObject in this.setActiveOnDie)
		{
			gameObject.transform.parent = null;
			gameObject.SetActive(true);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public int health;

	public GameObject[] setActiveOnDie;

	public float rumbleScale = 1f;
}
