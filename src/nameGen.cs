/*
 * Loads newline-separated word lists from text assets and draws names from them with a seeded
 * random generator, so the same seed yields the same result. House names join one prefix and one
 * suffix entry. Capitalize upper-cases the first character.
 */
using UnityEngine;

public class nameGen : MonoBehaviour {
	public TextAsset namesText;
	public TextAsset housePrefixesText;
	public TextAsset houseSuffixesText;
	private string[] names;
	private string[] prefixes;
	private string[] suffixes;

	public static nameGen inst;

	string[] c = new string[] {"\n"};

	public static string Capitalize(string s)
	{
		// An empty string is returned unchanged.
		if(s.Length == 0) { return s; }
		string c = char.ToUpper(s[0]) + System.String.Copy(s).Remove(0, 1);
		return c;
	}
	void Awake() {

		// The component only runs on an object that also has an fgm component. Otherwise it
		// disables its object and never sets inst.
		if (GetComponent<fgm>() == null) {
			this.gameObject.SetActive (false);
			return;
		}

		inst = this;

		if (namesText != null)
			names = namesText.text.Split(c, System.StringSplitOptions.None);
		if (housePrefixesText != null)
			prefixes = housePrefixesText.text.Split(c, System.StringSplitOptions.None);
		if (houseSuffixesText != null)
			suffixes = houseSuffixesText.text.Split(c, System.StringSplitOptions.None);
	}

	public static string GetRandomName(int seed) {
		// Seeding Unity's shared Random makes the pick repeatable per seed, but it also resets the
		// global random sequence.
		Random.InitState (seed);
		string rn = inst.names[Mathf.FloorToInt(Random.value*inst.names.Length)];
		rn = rn.Replace ("\n", " ");
		rn = rn.Replace ("\\n", " ");
		return inst.names[Mathf.FloorToInt(Random.value*inst.names.Length)];
	}
	public static string GetRandomHouseName(int seed) {
		Random.InitState (seed);
		string pr, su, s;
		while (true) {
			pr = inst.prefixes[Mathf.FloorToInt(Random.value*inst.prefixes.Length)];
			if (pr.Length == 0) {
				continue;
			}
			// The last character of each entry is dropped, e.g. "Oakx" becomes "Oak". Empty
			// entries are skipped by drawing again.
			pr = pr.Substring (0, pr.Length - 1);
			su = inst.suffixes[Mathf.FloorToInt(Random.value*inst.suffixes.Length)];
			if (su.Length == 0) {
				continue;
			}
			su = su.Substring (0, su.Length - 1);
			s = pr+su;
			// Draws are repeated until the joined name is longer than 4 characters, e.g. "Oak"
			// plus "ley" gives "Oakley" (6).
			if (s.Length > 4) {
				break;
			}
		}
		return s;
	}
}
