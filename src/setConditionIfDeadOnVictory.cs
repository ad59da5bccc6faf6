using UnityEngine;

//Will set a GameSave value (GetString/SetString) based on whether 
//the unit this is attached to, (checkIfActive), is dead or not
//specify keys so that we only get a NULL value if dead.
public class setConditionIfDeadOnVictory : MonoBehaviour 
{
	public GameObject checkIfActive;
	public string key;
	public string value;
	bool done;

	void Update () 
	{
		if (done)
			return;

		if ( manager.HasWon() )
		{
			unit u = checkIfActive.GetComponent<unit>();
			done = true;
			if (u == null || u.health <= 0 || u.Dead())
			{
				gameSave.SetString(key, value);
				return;
			}
		}
	}
}
