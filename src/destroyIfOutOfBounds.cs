/*
 * Checks its position only once, on the first Update, and destroys the object if it lies more than
 * border outside the manager's bounds.
 */
using System;
using UnityEngine;

public class destroyIfOutOfBounds : MonoBehaviour
{
	private void Update()
	{
		if (this.check)
		{
			return;
		}
		Vector2 pos = base.transform.position;
		if (pos.x > manager.topBound.x + this.border || pos.y > manager.topBound.y + this.border || pos.x < manager.lowBound.x - this.border || pos.y < manager.lowBound.y - this.border)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.check = true;
	}

	public float border;

	private bool check;
}
