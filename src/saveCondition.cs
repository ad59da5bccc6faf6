/*
 * One condition on the save: either a named fact, or a key that must hold a given value, with not
 * inverting the result. CheckConditions combines an array as all-of, or as any-of when
 * onlyOneRequired is set, and Set writes the condition back into the save.
 */
using UnityEngine;

[System.Serializable]
public class saveCondition
{
	public string key;
	public string value;
	public bool not;
	public string fact = string.Empty;

	public bool IsTrue()
	{
		// A fact counts only when it is longer than one character, and then key and value are
		// ignored.
		if (fact.Length > 1)
		{
			return (fgm.CurrentSave().HasFact(fact) != not);
		}

		if (key == string.Empty)
			return true;

		// With not set, the condition passes whenever the stored string differs from value.
		return ( ( gameSave.GetString(key, null) == value) != not );
	}

	public static bool CheckConditions(saveCondition[] conditions, bool onlyOneRequired = false)
	{
		foreach(saveCondition s in conditions)
		{
			if (onlyOneRequired)
			{
				if (s.IsTrue()) 
				{
					return true;
				}
			}
			else
			{
				if (!s.IsTrue())
					return false;
			}
		}
		// For an empty array, any-of gives false and all-of gives true.
		if (onlyOneRequired) return false;
		return true;
	}

	public void Set()
	{
		if (fact.Length > 1)
		{
			fgm.CurrentSave().AddFact(fact);
		}

		gameSave.SetString(key, value);
	}
}
