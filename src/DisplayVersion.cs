using UnityEngine;

/// <summary>
/// Fills this object's TextMesh from the "displayVersion" text resource.
/// </summary>
public class DisplayVersion : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        TextAsset ta = (TextAsset)Resources.Load<TextAsset>("displayVersion");
        // A missing resource leaves `ta` null and throws here.
        string about = ta.text;
        GetComponent<TextMesh>().text = about;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
