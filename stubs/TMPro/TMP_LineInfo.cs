// Stand-in for TMPro.TMP_LineInfo: which characters make up one line of the text.
namespace TMPro
{
	public struct TMP_LineInfo
	{
		public int characterCount;
		public int firstCharacterIndex;
		public int lastCharacterIndex;
	}
}
