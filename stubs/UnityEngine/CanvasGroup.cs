// Stand-in for UnityEngine.CanvasGroup: holds the alpha a UI group is drawn with.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;

		// Kept within 0..1, as Unity does.
		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = Mathf.Clamp01(value); }
		}
	}
}
