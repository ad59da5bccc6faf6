/*
 * Fills the unit detail panel from the unit's repMan: portrait, uppercased first name and stats,
 * plus the short description from EnemyTypeInfo when the unit has one, or blank text when it has
 * none.
 */
using UnityEngine;

public class UnitDetailsDisplay : MonoBehaviour
{
    public manDrawer drawer;
    public readOut name;
    public readOut description;
    public StatDisplay stats;
    public void Set(unit u)
    {
        drawer.SetMan(u.repMan);
        name.SetText(u.repMan.firstName.ToUpper(), 1, false);
        EnemyTypeInfo e = u.GetComponent<EnemyTypeInfo>();
        if(e != null)
        {
            description.SetText(e.shortDescription, 1, false);
        }
        else
        {
            description.SetInstantText(string.Empty);
        }
        stats.SetStats(u.repMan);
    }
}
