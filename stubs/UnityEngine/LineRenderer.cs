// Stand-in for UnityEngine.LineRenderer: holds the line's points, colours and widths.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] points = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };

		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool useWorldSpace = true;

		// Growing keeps the existing points and adds points at the origin.
		public int positionCount
		{
			get { return points.Length; }
			set
			{
				Vector3[] resized = new Vector3[Mathf.Max(0, value)];
				for (int i = 0; i < resized.Length && i < points.Length; i++)
				{
					resized[i] = points[i];
				}
				points = resized;
			}
		}

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}

		// Sets as many points as both the array and positionCount allow.
		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < points.Length; i++)
			{
				points[i] = positions[i];
			}
		}

		public Vector3 GetPosition(int index)
		{
			return points[index];
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}
}
