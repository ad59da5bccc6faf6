/*
 * Makes an object that, when activated, switches one object on and another off and then destroys
 * itself. On enable it asks the avatar to refresh its interactable list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class peacefulInteractable : MonoBehaviour
{
    public GameObject toEnable;
    public GameObject toRemove;
    public SpriteRenderer sr;
    Collider2D col;
    void Start()
    {
        col = GetComponent<Collider2D>();
    }
    private void OnEnable()
    {
        // The check matters when this is enabled before the avatar exists.
        if (peacefulAvatar.inst != null) { peacefulAvatar.inst.RefreshInteractables(); }
    }

    void Update()
    {
    }

    public void Activate()
    {
        if (toEnable != null) { toEnable.SetActive(true); }
        if (toRemove != null) { toRemove.SetActive(false); }
        Destroy(this.gameObject);
    }
}
