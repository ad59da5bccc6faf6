// Stand-in for UnityEngine.Texture: the base of the texture assets, named placeholders.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal Texture()
		{
		}
	}
}
