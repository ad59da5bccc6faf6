// Stand-in for UnityEngine.UI.Text: holds its text.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
