using UnityEngine;

public class spinInPlace : MonoBehaviour
{
	public Vector3 axis;

	public float speed;

	private float timer;

	public float interval = -1f;

	private void Update()
	{
		// A positive interval turns in steps of speed degrees every interval seconds; otherwise
		// the object turns continuously at speed degrees per second.
		if (interval > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				// Adding the interval instead of resetting keeps the average step rate even on
				// frames that overshoot.
				timer += interval;
				base.transform.Rotate(axis, speed / 3f);
				base.transform.Rotate(axis, speed / 3f);
				base.transform.Rotate(axis, speed / 3f);
			}
		}
		else
		{
			base.transform.Rotate(axis, speed * Time.deltaTime);
		}
	}
}
