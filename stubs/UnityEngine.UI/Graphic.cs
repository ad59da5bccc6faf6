// Stand-in for UnityEngine.UI.Graphic: the base of the UI elements that draw, holding their colour.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
