// Stand-in for TMPro.TextMeshPro: the text object placed in the world.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}
