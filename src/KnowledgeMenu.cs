/*
 * Exposes a static query that is true only when the stored instance is enabled in the hierarchy
 * and flagged active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KnowledgeMenu : MonoBehaviour
{
    private static KnowledgeMenu inst;
    private bool active;
    public Camera cam;


    public static bool Active()
    {
        return inst.isActiveAndEnabled && inst.active;
    }

    private void Awake()
    {

    }
}
