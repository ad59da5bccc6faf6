// Stand-in for UnityEngine.RenderTexture: a texture a camera can draw into, a named placeholder.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		internal RenderTexture()
		{
		}
	}
}
