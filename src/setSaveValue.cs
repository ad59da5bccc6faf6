/*
 * On Awake, key=value is written into the save, either always or only when a condition key
 * matches, and then every fact in factsToAdd is added to the current save.
 */
using UnityEngine;


public class setSaveValue : MonoBehaviour 
{
	public string key;
	public string value;

	public string conditionKey;
	public string conditionValue;
	public bool not;

	public string[] factsToAdd;

	void Awake () 
	{	
		// A null condition key, or one shorter than two characters, means there is no condition.
		// Otherwise not inverts the match.
		if ( conditionKey == null || conditionKey.Length < 2 )
		{
			gameSave.SetString(key, value);
		}
		else if ( ( gameSave.GetString(conditionKey, null) == conditionValue) != not )
		{
			gameSave.SetString(key, value);
		}

		if (factsToAdd != null && factsToAdd.Length > 0)
		{
			foreach(string s in factsToAdd)
			{
				fgm.CurrentSave().AddFact(s);
			}
		}
	}
}
