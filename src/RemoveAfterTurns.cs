using UnityEngine;

public class RemoveAfterTurns : MonoBehaviour
{
	public int numTurns = 2;
	int prevState;
	public bool stopEmittingThenDie;
	void Awake()
	{
		prevState = manager.GetCurrentState();
	}
	void Update()
	{
		// One turn is counted each time the state moves from player to global.
		if((manager.GetCurrentState() == (int)manager.globalState.global) && prevState == (int)manager.globalState.player)
		{
			numTurns--;
			if(numTurns <= 0)
			{
				if(stopEmittingThenDie)
				{
					GetComponent<ParticleSystem>().Stop(true,ParticleSystemStopBehavior.StopEmitting);
				}
				// Destruction is delayed so the stopped particles can fade.
				Destroy(gameObject,5);
			}
		}
		prevState = manager.GetCurrentState();
	}
}
