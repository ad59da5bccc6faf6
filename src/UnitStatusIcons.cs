/*
 * Shows a row of status icons for the card's unit. Each icon's lowercased GameObject name picks a
 * check in CheckStatus, mostly against the unit's baseAI. Active icons are packed left to right,
 * 12 units apart. The last non-null CURRENT is kept, so the icons stay on the previous unit after
 * the selection clears. The whole row drops 11 units, moving its menuButton home too, when the
 * unit has defense.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitStatusIcons : MonoBehaviour
{
    public List<GameObject> icons;
    private unit current;
    private static Dictionary<string, int> ql;

    private Vector3 home;
    private Vector3 lowerPosition;

    private void Awake()
    {
        home = transform.localPosition;
        lowerPosition = home + new Vector3(0, -11, 0);
    }

    private void Update()
    {
        // Only a non-null CURRENT replaces the tracked unit, so clearing the selection does not
        // blank the icons.
        if (UnitCard.CURRENT != null) current = UnitCard.CURRENT;
        if (current == null)
        {
            DisableAll();
            return;
        }
        RefreshIcons();
        if(current.Defense() > 0)
        {
            transform.localPosition = lowerPosition;
            GetComponent<menuButton>().SetHome(lowerPosition);
        }
        else
        {
            transform.localPosition = home;
            GetComponent<menuButton>().SetHome(home);
        }
    }

    void RefreshIcons()
    {
        Vector3 offset = Vector3.zero;
        for (int i = 0; i < icons.Count; i++)
        {
            // Hidden icons take no space: if only the second and fourth icons are active, they sit
            // at x 0 and x 12.
            bool b = CheckStatus(icons[i].name.ToLower());
            icons[i].SetActive(b);
            if (b)
            {
                icons[i].transform.localPosition = offset;
                offset += new Vector3(12, 0, 0);
            }
        }
    }

    bool CheckStatus(string status)
    {
        baseAI ai = current.GetComponent<baseAI>();
        // Units without a baseAI show no icons at all, including flying and investigating.
        if (ai == null) return false;
        switch (status)
        {
            case "engaging":
                return ai.Engaging();
            case "alert":
                return ai.Alert();
            case "investigating":
                return current.Investigating();
            case "reactive":
                return ai.Reactive();
            case "passive":
                return ai.passive;
            case "foresight":
                return ai.HasForesight();
            case "flying":
                return current.Flying();
            case "unalert":
                return ai.UnAlert();
            case "silent":
                return ai.Silent();
            default: return false;
        }
    }

    void DisableAll()
    {
        for (int i = 0; i < icons.Count; i++)
        {
            icons[i].SetActive(false);
        }
    }
}
