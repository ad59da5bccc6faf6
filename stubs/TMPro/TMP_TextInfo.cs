// Stand-in for TMPro.TMP_TextInfo: the layout of a text, rebuilt in place each time the text is.
namespace TMPro
{
	public class TMP_TextInfo
	{
		public TMP_Text textComponent;
		public int characterCount;
		public int lineCount;
		public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
		public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
		public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];

		public TMP_TextInfo(TMP_Text textComponent)
		{
			this.textComponent = textComponent;
		}
	}
}
