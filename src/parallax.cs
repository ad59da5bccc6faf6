using UnityEngine;

/// <summary>
/// Moves opposite to the camera's offset from its starting point, scaled by camResist.
/// </summary>
public class parallax : MonoBehaviour {

    public float camResist;

	// Use this for initialization
    Vector2 camHome;
    Vector2 meHome;

	void Start () {
        camHome = (Vector2)Camera.main.transform.position;
        meHome = (Vector2)transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        Vector2 delta = (Vector2)Camera.main.transform.position - camHome;

        // For example, if the camera moves 10 right with camResist 0.5, this moves 5 left. The
        // result is rounded to whole units.
        transform.position = tools.RoundVector(meHome - delta * camResist, transform.position.z);
	}
}
