// Stand-in for UnityEngine.Rigidbody2D: holds its velocity and moves its transform at each fixed step (Physics2D.Simulate); nothing pushes it.
// A body that has not moved for Physics2D.timeToSleep sleeps, as in Unity, until it moves again.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		bool moveQueued;
		Vector2 moveTarget;

		public Vector2 velocity;

		Vector2 lastPosition;
		float stillTime;

		public Vector2 position
		{
			get { return transform.position; }
			set { Place(value); }
		}

		// Takes effect at the next fixed step, as in Unity.
		public void MovePosition(Vector2 position)
		{
			moveQueued = true;
			moveTarget = position;
		}

		internal void Step(float dt)
		{
			if (moveQueued)
			{
				moveQueued = false;
				Place(moveTarget);
			}
			else if (velocity != Vector2.zero)
			{
				Place((Vector2)transform.position + velocity * dt);
			}
			// However it was moved (by its velocity, MovePosition or its transform), moving keeps it awake.
			stillTime = (Vector2)transform.position == lastPosition ? stillTime + dt : 0f;
			lastPosition = transform.position;
		}

		public bool IsSleeping()
		{
			return stillTime >= Physics2D.timeToSleep;
		}

		// Moves in x and y only, keeping z.
		void Place(Vector2 p)
		{
			transform.position = new Vector3(p.x, p.y, transform.position.z);
		}
	}
}
