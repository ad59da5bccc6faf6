// Stand-in for UnityEngine.UI.RawImage: holds the texture it shows.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture;
	}
}
