// Stand-in for UnityEngine.Shader: a shader asset, a named placeholder.
namespace UnityEngine
{
	public class Shader : Object
	{
		internal Shader()
		{
		}
	}
}
