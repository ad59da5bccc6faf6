/*
 * Keeps this object only when fgm.DEMO equals onlyForDemo; otherwise it is destroyed or just
 * deactivated, as destroyIfFalse chooses.
 */
using UnityEngine;

public class DemoSwitcher : MonoBehaviour
{
    public bool destroyIfFalse;
    public bool onlyForDemo = true;
    void Awake()
    {
        if (fgm.DEMO == onlyForDemo)
        {
            return;
        }
        else
        {
            if (destroyIfFalse)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
