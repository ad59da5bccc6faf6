/*
 * Builds seeded random place names from prefix and suffix word lists. Awake splits each text asset
 * into lines. Each generator seeds Unity's shared Random, joins a random prefix and suffix, and
 * retries until the name is long enough. The same seed with the same lists gives the same name.
 */
using UnityEngine;

public class locationNames : MonoBehaviour
{
	public TextAsset castlePre;
	public TextAsset castleSuf;
	string[] cPre;
	string[] cSuf;
	public TextAsset townPre;
	public TextAsset townSuf;
	string[] tPre;
	string[] tSuf;
	char[] c = new char[1]{'\n'};
	public static locationNames inst;
	void Awake()
	{
		inst = this;
		if (castlePre != null)
			cPre = castlePre.text.Split(c);
		if (castleSuf != null)
			cSuf = castleSuf.text.Split(c);
		if (townPre != null)
			tPre = townPre.text.Split(c);
		if (townSuf != null)
			tSuf = townSuf.text.Split(c);
	}
	public static string GetRandomCastleName(int seed)
	{
		// This reseeds the global Random, so later random draws elsewhere also start from this
		// seed.
		UnityEngine.Random.InitState(seed);
		string s;
		while (true)
		{
			s = inst.cPre[Mathf.FloorToInt((UnityEngine.Random.value)*(inst.cPre.Length))];
			// The last character of each picked line is removed before joining.
			s = s.Substring(0,s.Length - 1);
			string suf =inst.cSuf[Mathf.FloorToInt((UnityEngine.Random.value)*(inst.cSuf.Length))];
			suf = suf.Substring(0,suf.Length - 1);
			s += suf;
			// Names of four characters or fewer are rejected. Each retry draws new values from the
			// seeded sequence, so the result stays deterministic.
			if (s.Length > 4)
				break;
        }
		return s;
	}
	public static string GetRandomTownName(int seed)
	{
		UnityEngine.Random.InitState(seed);
		string s;
		while (true)
		{
			// Town names use the same pattern, with their own prefix and suffix lists.
			s = inst.tPre[Mathf.FloorToInt((UnityEngine.Random.value)*(inst.tPre.Length))];
			s = s.Substring(0,s.Length - 1);
			string suf =inst.tSuf[Mathf.FloorToInt((UnityEngine.Random.value)*(inst.tSuf.Length))];
			suf = suf.Substring(0,suf.Length - 1);
			s += suf;
			if (s.Length > 4)
				break;
        }
		return s;
	}
}
