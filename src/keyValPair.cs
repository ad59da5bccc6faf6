/*
 * IsInSave checks, by string equality, whether the current save's variables map key to exactly
 * value.
 */
using UnityEngine;

[System.Serializable]
public class keyValPair
{
	public string key;
	public string value;

	public bool IsInSave()
	{
		return fgm.CurrentSave().variables.Get(key) == value;
	}
}
