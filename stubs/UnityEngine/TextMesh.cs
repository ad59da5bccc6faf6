// Stand-in for UnityEngine.TextMesh: holds the text and how it is laid out; its size is estimated from the characters.
using System.Text;

namespace UnityEngine
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public bool richText = true;

		// A font size of 0 means the font's own size.
		const int DefaultFontSize = 13;

		// The local box of the text: a line is a tenth of a unit per point of font size times the
		// character size, a character half as wide, and the anchor places the box around the origin.
		internal Bounds LocalBounds()
		{
			string shown = richText ? StripTags(text ?? "") : (text ?? "");
			string[] lines = shown.Split('\n');
			int widest = 0;
			foreach (string line in lines)
			{
				if (line.Length > widest)
				{
					widest = line.Length;
				}
			}
			float lineHeight = 0.1f * characterSize * (fontSize > 0 ? fontSize : DefaultFontSize);
			float w = widest * lineHeight * 0.5f;
			float h = lineHeight + (lines.Length - 1) * lineHeight * lineSpacing;
			if (shown.Length == 0)
			{
				w = 0;
				h = 0;
			}

			float x = 0, y = 0;
			switch (anchor)
			{
				case TextAnchor.UpperLeft: case TextAnchor.MiddleLeft: case TextAnchor.LowerLeft: x = w / 2; break;
				case TextAnchor.UpperRight: case TextAnchor.MiddleRight: case TextAnchor.LowerRight: x = -w / 2; break;
			}
			switch (anchor)
			{
				case TextAnchor.UpperLeft: case TextAnchor.UpperCenter: case TextAnchor.UpperRight: y = -h / 2; break;
				case TextAnchor.LowerLeft: case TextAnchor.LowerCenter: case TextAnchor.LowerRight: y = h / 2; break;
			}
			return new Bounds(new Vector3(x, y, 0), new Vector3(w, h, 0));
		}

		// Rich text tags such as <color=red> take no room.
		internal static string StripTags(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			int i = 0;
			while (i < s.Length)
			{
				if (s[i] == '<')
				{
					int close = s.IndexOf('>', i);
					if (close > i)
					{
						i = close + 1;
						continue;
					}
				}
				sb.Append(s[i]);
				i++;
			}
			return sb.ToString();
		}
	}
}
