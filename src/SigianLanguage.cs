/*
 * Process returns the text unchanged when the current save has the translateSigian fact, and
 * otherwise masks it with ToSigian; ToTranslatedSigian only replaces each space with two bars.
 */
using UnityEngine;

public class SigianLanguage : MonoBehaviour {

	public static string Process(string s)
	{
		if (fgm.CurrentSave().HasFact("translateSigian") )
		{
			return s;
		}
		else
		{
			return ToSigian(s);
		}
	}

	public static string ToTranslatedSigian(string s)
	{
		string whereSpaceWas = s.Replace(" ", "||");
		return whereSpaceWas;
	}

	public static string ToSigian(string s)
	{
		char[] arr = s.ToCharArray();
		for (int i = 0; i < arr.Length; i++)
		{
			// Spaces and the marks . ! ? are kept, and every other character becomes a bar, so "Hi
			// there!" becomes "|| |||||!".
			if (arr[i] != ' ' && 
				arr[i] != '.' &&
				arr[i] != '!' &&
				arr[i] != '?')
			{
				arr[i] = '|';
			}
		}
		return new string(arr);

	}
}
