using UnityEngine;
using System.Xml.Serialization;

// bools represent
// NOT ALLOWED
// the banlist is serializable
// so it can be set by another player
public class banList {
    /// <summary>
    /// True marks an entry as not allowed; the index meaning is defined by the caller.
    /// </summary>
    public bool[] bans;

    /// <summary>
    /// XML text from ToString can be sent to another player and restored with StringToBanList.
    /// </summary>
    public override string ToString() {
        return tools.AnythingToString(typeof(banList), this);
    }

    public static banList StringToBanList(string s) {
        // Returns null if the XML is of a different type.
        return tools.StringToAnything(typeof(banList), s) as banList;
    }
}
