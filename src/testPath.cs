/*
 * Requests a path from the attached Pathfinder and draws it as red debug lines that last 100
 * seconds.
 */
using UnityEngine;

public class testPath : MonoBehaviour {
    public Vector2 start, end;
    public bool testOnStart=true;

	public void MakePath () {
        Vector2[] path = GetComponent<Pathfinder>().GetVectorArray(start, end);
        if (path != null)
        {
            for (int i = 1; i < path.Length; i++){
                Debug.DrawLine(new Vector3(path[i-1].x, path[i-1].y), new Vector3(path[i].x, path[i].y), Color.red, 100);
            }
        }
	}
}
