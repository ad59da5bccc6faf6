/*
 * Floating damage number that rises at upSpeed from where it spawned, timed by unit.dt(), and
 * destroys itself when timer runs out.
 */
using System;
using UnityEngine;

public class damageNumber : MonoBehaviour
{
	private void Start()
	{
		this.truePos = base.transform.position;
		base.GetComponent<TextMesh>().text = this.damage.ToString();
	}

	private void Update()
	{
		this.truePos.y = this.truePos.y + unit.dt() * this.upSpeed;
		this.timer -= unit.dt();
		if (this.timer < 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		base.transform.position = tools.RoundVector(this.truePos, -90f);
	}

	public int damage;

	public Vector2 truePos;

	public float timer = 1f;

	public float upSpeed = 40f;
}
