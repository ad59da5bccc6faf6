using UnityEngine;

public class hidemouse : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Only hides the cursor at Start; nothing here shows it again.
        Cursor.visible = false;
    }
}
