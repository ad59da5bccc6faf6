// Stand-in for UnityEngine.MeshRenderer: draws nothing; its bounds are those of a TextMesh on the same object.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
		internal override Bounds LocalBounds()
		{
			TextMesh tm = GetComponent<TextMesh>();
			if (tm != null)
			{
				return tm.LocalBounds();
			}
			return base.LocalBounds();
		}
	}
}
