// Stand-in for TMPro.TMP_CharacterInfo: where one character of the text sits and where its quad is in the mesh.
using UnityEngine;

namespace TMPro
{
	public struct TMP_CharacterInfo
	{
		public char character;
		public int index;
		public bool isVisible;
		public int lineNumber;
		public int materialReferenceIndex;
		public int vertexIndex;
		public Vector3 bottomLeft;
		public Vector3 topLeft;
		public Vector3 topRight;
		public Vector3 bottomRight;
	}
}
