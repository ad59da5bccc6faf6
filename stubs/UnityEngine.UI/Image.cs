// Stand-in for UnityEngine.UI.Image: holds its sprite and how much of it is filled.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite;

		// Kept within 0..1, as Unity does.
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
