// Stand-in for UnityEngine.Rigidbody2D: holds its velocity and moves its transform at each fixed step (Physics2D.Simulate); nothing pushes it.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		bool moveQueued;
		Vector2 moveTarget;

		public Vector2 velocity;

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
		}

		// Moves in x and y only, keeping z.
		void Place(Vector2 p)
		{
			transform.position = new Vector3(p.x, p.y, transform.position.z);
		}
	}
}
