// Stand-in for UnityEngine.Font: a font asset, a named placeholder.
namespace UnityEngine
{
	public class Font : Object
	{
		internal Font()
		{
		}
	}
}
