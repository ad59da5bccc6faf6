using UnityEngine;

/// <summary>
/// Kills the living units inside this collider when the watched object becomes active.
/// </summary>
public class killAreaOnEnable : MonoBehaviour
{
    bool objectWasDisabled = false;

    public GameObject whenThisIsEnabled;

    void Start()
    {
        //Need this or else the area dies the moment the level is loaded
        objectWasDisabled = !whenThisIsEnabled.activeSelf;
    }

    void Update()
    {
        

        // True only on the first frame the watched object is active after having been disabled.
        if (whenThisIsEnabled.activeSelf && objectWasDisabled)
        {
            objectWasDisabled = false;

            Collider2D myCollider = GetComponent<Collider2D>();
            for (int i = 0; i < manager.allUnits.Length; i++)
            {
                unit u = manager.allUnits[i];
                if (u != null)
                {
                    if (myCollider.OverlapPoint(u.truePos) && u.health > 0)
                    {
                        u.Die(null);
                    }
                }
            }
        }

        if (!whenThisIsEnabled.activeSelf)
        {
            objectWasDisabled = true;
        }

    }
}
