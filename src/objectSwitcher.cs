/*
 * Shows the child objects that match a saved string and hides the rest. Refresh runs each time the
 * object is enabled and can also be called directly. It reads the string named by stringToCheck
 * from gameSave. Each direct child is switched on or off by its name. When nothing matches, a
 * child tagged DEFAULT is shown instead.
 */
using UnityEngine;

public class objectSwitcher : MonoBehaviour {

    // Use this for initialization
    void OnEnable()
    {
        Refresh();
    }
	
	public void Refresh ()
    {
        string s = gameSave.GetString(stringToCheck);
        // A debugValue longer than one character replaces the saved string for this one call,
        // because the field is cleared straight after.
        if (debugValue.Length > 1)
            s = debugValue;
        debugValue = string.Empty;

        // This is set by an exact name match or by a match within a ';' list. Either one skips
        // the DEFAULT fallback below.
        bool active = false;
        foreach (Transform child in transform)
        {
            if (child.parent != transform)
                continue;

            if (child.gameObject.name.Equals(s))
            {
                child.gameObject.SetActive(true);
                active = true;
            }
            else
            {
                // A child name can list several accepted values separated by ';'. For example,
                // "castle;town" turns on for either "castle" or "town", and is turned off for
                // anything else.
                string [] dividedName = child.gameObject.name.Split(';');
                bool activeLocal = false;
                foreach(string n in dividedName)
                {
                    if (n.Equals(s))
                    {
                        child.gameObject.SetActive(true);
                        activeLocal = true;
                        active = true;
                    }
                }
                if (!activeLocal)
                    child.gameObject.SetActive(false);
            }
        }

        // Every unmatched child, DEFAULT ones included, was already switched off above. This pass
        // turns on only the first child named DEFAULT, or carrying DEFAULT in its ';' list, and
        // then returns.
        if (!active)
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.name == "DEFAULT")
                {
                    child.gameObject.SetActive(true);
                    return;
                }
                else
                {
                    string[] dividedName = child.gameObject.name.Split(';');
                    foreach (string n in dividedName)
                    {
                        if (n.Equals("DEFAULT"))
                        {
                            child.gameObject.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
    }

    public string stringToCheck;
    public string debugValue = string.Empty;
}
