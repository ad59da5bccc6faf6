// Stand-in for TMPro.TMP_MeshInfo: the mesh of a text and its vertices, four per visible character.
using UnityEngine;

namespace TMPro
{
	public struct TMP_MeshInfo
	{
		public Mesh mesh;
		public int vertexCount;
		public Vector3[] vertices;
	}
}
