// Stand-in for TMPro.TMP_Text: holds the text and lays it out as one quad per visible character on fixed-size cells, so the text info and mesh can be read and changed.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		// The size of a character's cell in local units.
		const float CellWidth = 0.5f;
		const float CellHeight = 1f;

		string m_text = "";
		TMP_TextInfo m_textInfo;
		Mesh m_shownMesh;

		// Setting the text rebuilds its layout at once.
		public string text
		{
			get { return m_text; }
			set
			{
				string v = value ?? "";
				if (v == m_text)
				{
					return;
				}
				m_text = v;
				ForceMeshUpdate();
			}
		}

		public TMP_TextInfo textInfo
		{
			get
			{
				if (m_textInfo == null || m_textInfo.textComponent != this)
				{
					ForceMeshUpdate();
				}
				return m_textInfo;
			}
		}

		// The mesh last handed to UpdateGeometry, or the text's own.
		public Mesh mesh
		{
			get { return m_shownMesh != null ? m_shownMesh : textInfo.meshInfo[0].mesh; }
		}

		// Lays the text out again: rich text tags take no room, every other character gets a cell
		// on its line, and each visible one a quad of four vertices (bottom left, top left, top
		// right, bottom right). Raises TEXT_CHANGED_EVENT, as a rebuild does.
		public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
		{
			// A copy made by Instantiate starts with the original's info, so it makes its own.
			if (m_textInfo == null || m_textInfo.textComponent != this)
			{
				m_textInfo = new TMP_TextInfo(this);
			}
			string shown = TextMesh.StripTags(m_text);
			TMP_TextInfo info = m_textInfo;
			info.characterInfo = new TMP_CharacterInfo[shown.Length];
			List<TMP_LineInfo> lines = new List<TMP_LineInfo>();
			List<Vector3> verts = new List<Vector3>();
			int line = 0, column = 0, lineStart = 0;
			for (int i = 0; i < shown.Length; i++)
			{
				char c = shown[i];
				float x = column * CellWidth, y = -line * CellHeight;
				TMP_CharacterInfo ci = new TMP_CharacterInfo();
				ci.character = c;
				ci.index = i;
				ci.lineNumber = line;
				ci.isVisible = !char.IsWhiteSpace(c);
				ci.bottomLeft = new Vector3(x, y - CellHeight, 0);
				ci.topLeft = new Vector3(x, y, 0);
				ci.topRight = new Vector3(x + CellWidth, y, 0);
				ci.bottomRight = new Vector3(x + CellWidth, y - CellHeight, 0);
				if (ci.isVisible)
				{
					ci.vertexIndex = verts.Count;
					verts.Add(ci.bottomLeft);
					verts.Add(ci.topLeft);
					verts.Add(ci.topRight);
					verts.Add(ci.bottomRight);
				}
				info.characterInfo[i] = ci;
				column++;
				if (c == '\n')
				{
					lines.Add(Line(lineStart, i));
					line++;
					column = 0;
					lineStart = i + 1;
				}
			}
			if (lineStart < shown.Length)
			{
				lines.Add(Line(lineStart, shown.Length - 1));
			}
			info.characterCount = shown.Length;
			info.lineInfo = lines.ToArray();
			info.lineCount = lines.Count;

			Mesh m = info.meshInfo.Length > 0 && info.meshInfo[0].mesh != null ? info.meshInfo[0].mesh : new Mesh();
			m.vertices = verts.ToArray();
			TMP_MeshInfo mi = new TMP_MeshInfo();
			mi.mesh = m;
			mi.vertices = verts.ToArray();
			mi.vertexCount = verts.Count;
			info.meshInfo = new TMP_MeshInfo[] { mi };

			TMPro_EventManager.ON_TEXT_CHANGED(this);
		}

		// Shows the given mesh as the text's sub-mesh at index.
		public void UpdateGeometry(Mesh mesh, int index)
		{
			if (index == 0)
			{
				m_shownMesh = mesh;
			}
		}

		static TMP_LineInfo Line(int first, int last)
		{
			TMP_LineInfo li = new TMP_LineInfo();
			li.firstCharacterIndex = first;
			li.lastCharacterIndex = last;
			li.characterCount = last - first + 1;
			return li;
		}
	}
}
