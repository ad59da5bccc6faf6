/*
 * Starts a cutscene once objectToSteal is destroyed, deactivated or has its itemPickup disabled.
 * After that, each entry into manager state 1 turns the spawned gruntAI hostile unless the save
 * marks roland happy.
 */
using UnityEngine;

public class rolandEncounter1 : MonoBehaviour 
{
	public GameObject objectToSteal;
	public GameObject cutscene;
	public newSpawner roland;
	
	bool done;
	bool happy;
	
	int prevState = -1;
	int turnsSinceDiscovered;
	
	// Use this for initialization
	void Start () 
	{
		objectToSteal.GetComponent<itemPickup>().associatedWithCutscene = true;
	}
	
	void Update()
	{
		if(manager.GetCurrentState() != prevState)
		{
			prevState = manager.GetCurrentState();
		
			// State changes are tracked before the spawn check, so turns are counted even while
			// nothing is spawned.
			if(prevState == 1 && done)
			{
				turnsSinceDiscovered++;
				
				if(turnsSinceDiscovered >= 1 && gameSave.GetString("roland") != "happy")
				{	
					roland.LastSpawned().GetComponent<gruntAI>().passive = false;
				}
			}
		}
			
		if(roland.LastSpawned() == null)
		{
			return;
		}
		
		if(manager.totalPause || done)
		{
			return;
		}
		
		if(objectToSteal == null || !objectToSteal.activeSelf || !objectToSteal.GetComponent<itemPickup>().enabled)
		{
			cutscene.SetActive(true);
			done = true;
			return;
		}
	}
}
