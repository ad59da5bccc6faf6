// Stand-in for UnityEngine.SpriteMask: holds its sprite and alpha cutoff.
namespace UnityEngine
{
	public class SpriteMask : Renderer
	{
		public Sprite sprite;
		public float alphaCutoff = 0.5f;
	}
}
