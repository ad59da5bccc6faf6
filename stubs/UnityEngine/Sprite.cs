// Stand-in for UnityEngine.Sprite: an image asset, a named placeholder.
namespace UnityEngine
{
	public class Sprite : Object
	{
		internal Sprite()
		{
		}
	}
}
