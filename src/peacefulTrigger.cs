/*
 * Enables toEnable the first time the avatar's position lies inside this collider, and skips the
 * check once it is active.
 */
using UnityEngine;

public class peacefulTrigger : MonoBehaviour
{
    public GameObject toEnable;
    Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    void Update()
    {
        if (toEnable.activeSelf) { return; }

        if (col.OverlapPoint(peacefulAvatar.inst.TruePos()))
        {
            toEnable.SetActive(true);
        }
    }
}
