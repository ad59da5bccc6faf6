/*
 * Finds item description text by name, ignoring case. Each static call loads the descriptors
 * prefab from Resources again, and the lookup returns an empty string when no name matches.
 */
using UnityEngine;

public class itemDescriptors : MonoBehaviour {

	public descriptor[] descriptions;

	[System.Serializable]
	public class descriptor {
		public string name;
		public string description;
	}

	public static string GetDescription (string name) {
		itemDescriptors iD = Resources.Load<GameObject> ("items/descriptors").GetComponent<itemDescriptors> ();
		return iD.FindDescription (name);
	}

	public string FindDescription (string name) {
		for (int i = 0; i < descriptions.Length; i++) {
			if (descriptions [i].name.ToLower () ==  name.ToLower ()) {
				return descriptions [i].description;
			}
		}
		return string.Empty;
	}
}
