// Stand-in for UnityEngine.Mesh: holds its vertices.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}
	}
}
