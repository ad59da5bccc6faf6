// Stand-in for UnityEngine.Texture2D: an image asset, a named placeholder.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Texture2D()
		{
		}
	}
}
