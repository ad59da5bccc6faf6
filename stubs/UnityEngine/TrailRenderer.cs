// Stand-in for UnityEngine.TrailRenderer: holds its widths and lifetime, and lays down the trail's points as its object moves; each point lasts for time seconds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		List<float> laidAt = new List<float>();

		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public float minVertexDistance = 0.1f;

		public int positionCount { get { return points.Count; } }

		public Vector3 GetPosition(int index)
		{
			return points[index];
		}

		// Removes every point of the trail.
		public void Clear()
		{
			points.Clear();
			laidAt.Clear();
		}

		// Old points fade out; a new one is laid once the object has moved far enough from the last.
		void LateUpdate()
		{
			while (laidAt.Count > 0 && Time.time - laidAt[0] > time)
			{
				points.RemoveAt(0);
				laidAt.RemoveAt(0);
			}
			Vector3 p = transform.position;
			if (enabled && (points.Count == 0 || (p - points[points.Count - 1]).magnitude >= minVertexDistance))
			{
				points.Add(p);
				laidAt.Add(Time.time);
			}
		}
	}
}
