/*
 * Shows the card unit's defense and health. Refresh runs only when UnitCard.CURRENT changes, so
 * later health or defense changes on the same unit do not appear until the selection changes.
 */
using UnityEngine;

public class UnitCardStats : MonoBehaviour
{
    public SpriteRenderer vitSpr;
    public SpriteRenderer defSpr;
    public TextMesh vitTxt;
    public TextMesh defTxt;

    private unit current;

    private void Update()
    {
        if (current != UnitCard.CURRENT)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        current = UnitCard.CURRENT;
        // A null unit, or one without repMan, leaves the previous text in place.
        if (current == null || current.repMan == null) return;
        if (current.repMan.defense > 0)
        {
            defSpr.enabled = true;
            defTxt.text = current.repMan.defense.ToString();
        }
        else
        {
            defSpr.enabled = false;
            defTxt.text = string.Empty;
        }

        // With health 7 and totalHealth 10 this shows "7/10".
        vitTxt.text = current.health.ToString() + "/" + current.totalHealth.ToString();
    }
}
