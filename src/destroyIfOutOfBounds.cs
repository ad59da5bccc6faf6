using System;
using UnityEngine;

public class destroyIfOutOfBounds : MonoBehaviour
{
	/// <summary>
	/// Checks the bounds only once, on the first Update; an object that moves out later stays.
	/// </summary>
	private void Update()
	{
		if (this.check)
		{
			return;
		}
		Vector2 vector = base.transform.position;
		// border widens the manager's bounds on every side.
		if (vector.x > manager.topBound.x + this.border || vector.y > manager.topBound.y + this.border || vector.x < manager.lowBound.x - this.border || vector.y < manager.lowBound.y - this.border)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.check = true;
	}

	public float border;

	private bool check;
}
