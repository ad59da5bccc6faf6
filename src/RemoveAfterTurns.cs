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
		// One turn is counted each time the state moves from planning (0) to acting (1).
		if((manager.GetCurrentState() == 1) && prevState == 0)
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
