/*
 * When the state changes to 0, the player wins with "ESCAPED" if every living player-team unit is
 * inside this collider and no living enemy is inside.
 */
using UnityEngine;

public class exit_victory : MonoBehaviour {
	
	Collider2D col;
	/// <summary>
	/// Starting at -1 ensures the first state seen counts as a change.
	/// </summary>
	int prevPhase = -1;
	public float range = 48f;
	public float noEnemyRange = 64f;

	public static exit_victory inst;
	// Use this for initialization
	void Start () {
		inst = this;
		col = GetComponent<Collider2D>();
	}
	// Update is called once per frame
	void LateUpdate () {
		if(manager.GetCurrentState() != prevPhase)
		{
			prevPhase = manager.GetCurrentState();
			if(prevPhase == 0)
			{
				bool w = true;
				for(int a = 0; a < manager.allUnits.Length; a ++)
				{
					unit u = manager.allUnits[a];
					// Null and dead units are skipped, so they neither block nor allow the escape.
					if(u == null || u.Dead()) continue;
					if(u.team == player.Team() && !col.OverlapPoint(u.truePos))
						w = false;
					if(u.team != player.Team() && col.OverlapPoint(u.truePos))
						w = false;
				}
				if(w)
				{
					winner.Win("ESCAPED");
				}
			}
		}
	}
}
