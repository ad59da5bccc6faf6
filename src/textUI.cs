/*
 * Holds one private string field and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class textUI : MonoBehaviour {
    string s;
}
